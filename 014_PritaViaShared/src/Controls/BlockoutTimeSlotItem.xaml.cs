/*
 * Builds the control by loading its layout from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BlockoutTimeSlotItem : StackLayout
	{
		public BlockoutTimeSlotItem()
		{
			InitializeComponent();
		}
	}
}
