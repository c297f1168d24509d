using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff;
#pragma warning disable CS0612,XFO0009

/**Each treatment plan "module" is a vertical stack of row groups.  When you scroll down, you are seeing the next row group.*/
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TpRowGroupTemplate : PritaVia.Base.ContentViewBase{
}
#pragma warning restore
