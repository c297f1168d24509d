/*
 * List cell whose views come entirely from its compiled XAML counterpart.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using Lottie.Forms;

namespace PritaVia.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OutgoingViewCell : ViewCell
	{
		public OutgoingViewCell ()
		{
			// Loads the XAML-defined views; they exist only after this call.
			InitializeComponent ();
		}
	}
}
