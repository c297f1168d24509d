/*
 * A ViewCell whose content comes from its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class IncomingViewCell : ViewCell
  {
    public IncomingViewCell()
    {
      // Without this call the cell's XAML-defined content is never built.
      InitializeComponent();
    }
  }
}
