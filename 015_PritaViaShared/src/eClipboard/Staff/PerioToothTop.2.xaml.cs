using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
	public partial class PerioToothTop : ContentViewBase
	{
		/// <summary>
		/// Markup builds the layout; inputs arrive through bindings, not this constructor.
		/// </summary>
		public PerioToothTop()
		{
			// Must run first so XAML-named elements exist before use.
			InitializeComponent();
		}
	}
}
