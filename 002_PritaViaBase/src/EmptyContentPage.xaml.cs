/*
 * Wraps one content view in a page: the constructor builds the XAML-defined layout, stores the
 * given view in a bindable property, then hands that view's toolbar items to the page's toolbar
 * setup.
 */
namespace PritaVia.Base
{
 [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
 public partial class EmptyContentPage : PritaVia.Base.PageBase
 {
  
  /// <summary>
  /// One-way, defaulting to null, with no validation or change callbacks, so assigning it only
  /// stores the value.
  /// </summary>
  public static Xamarin.Forms.BindableProperty ViewPrimaryProperty = Xamarin.Forms.BindableProperty.Create("ViewPrimary", typeof(Xamarin.Forms.View), typeof(EmptyContentPage), default(Xamarin.Forms.View), Xamarin.Forms.BindingMode.OneWay, default(Xamarin.Forms.BindableProperty.ValidateValueDelegate), default(Xamarin.Forms.BindableProperty.BindingPropertyChangedDelegate), default(Xamarin.Forms.BindableProperty.BindingPropertyChangingDelegate), default(Xamarin.Forms.BindableProperty.CoerceValueDelegate), default(Xamarin.Forms.BindableProperty.CreateDefaultValueDelegate));
  
  public Xamarin.Forms.View ViewPrimary
  {
   get
   {
    return ((Xamarin.Forms.View)(this.GetValue(EmptyContentPage.ViewPrimaryProperty)));
   }
   set
   {
    this.SetValue(EmptyContentPage.ViewPrimaryProperty, value);
   }
  }
  
  public EmptyContentPage(PritaVia.Base.ContentViewBase viewPrimary)
  {
   // Builds the XAML content before ViewPrimary is assigned.
   this.InitializeComponent();
   ViewPrimary = viewPrimary;
   // A null view gets past the property assignment but fails here when its toolbar list is read.
   this.SetToolBarMenuItems(viewPrimary.ListToolbarItems);
  }
 }
}
