/*
 * Code-behind for a list cell whose views come only from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class OutgoingViewCell : ViewCell
  {
    public OutgoingViewCell()
    {
      // Builds this cell's views from its XAML markup.
      InitializeComponent();
    }
  }
}
