using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	public partial class PerioEntryButtonView : ContentViewBase
	{
		/// <summary>
		/// Builds the keypad from its XAML markup; the host screen binds its behaviour.
		/// </summary>
		public PerioEntryButtonView()
		{
			// Must run first, or named XAML elements stay null.
			InitializeComponent();
		}
	}
}
