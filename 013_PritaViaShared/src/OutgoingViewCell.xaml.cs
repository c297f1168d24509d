using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
	/// <summary>
	/// Outgoing viewcell easy. Can be used also for auto-sent too.
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OutgoingViewCell : ViewCell
	{
		public OutgoingViewCell()
		{
			// Builds the XAML layout; the retry tap binds through the cell's parent's
			// BindingContext.
			InitializeComponent();
		}
	}
}
