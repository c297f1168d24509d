#pragma warning disable 1591

using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Common {
    [Xamarin.Forms.Xaml.XamlFilePathAttribute(@"Pages\Common\PatientPayment\PatientPaymentPage.xaml")]
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : global::PritaVia.Base.PageBase {
        
        ///<summary>Row layout for one pay split: caption, patient name and amount.</summary>
        private DataTemplate CreatePaySplitTemplate() {
            return new DataTemplate(() => {
                Grid grid=new Grid {
                    Padding=(Device.Idiom==TargetIdiom.Phone) ? new Thickness(0) : new Thickness(15)
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
                Label labelPaidFor=new Label {
                    Text="Paid For:",
                    LineBreakMode=LineBreakMode.TailTruncation,
                    FontAttributes=FontAttributes.Bold,
                    FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                    VerticalTextAlignment=TextAlignment.Center,
                    HorizontalTextAlignment=TextAlignment.Center,
                    HorizontalOptions=LayoutOptions.FillAndExpand,
                    TextColor=GetResourceColor("colorLabel")
                };
                Grid.SetColumn(labelPaidFor,0);
                grid.Children.Add(labelPaidFor);
                Label labelPatName=new Label {
                    FontAttributes=FontAttributes.Italic,
                    FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                    VerticalTextAlignment=TextAlignment.Center,
                    HorizontalTextAlignment=TextAlignment.Center,
                    HorizontalOptions=LayoutOptions.FillAndExpand,
                    TextColor=GetResourceColor("colorLabel")
                };
                labelPatName.SetBinding(Label.TextProperty,new Binding("PatSplitDisplayName"));
                Grid.SetColumn(labelPatName,1);
                grid.Children.Add(labelPatName);
                Label labelAmount=new Label {
                    Padding=new Thickness(0,0,15,0),
                    FontAttributes=FontAttributes.Italic,
                    FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
                    HorizontalTextAlignment=TextAlignment.End,
                    VerticalTextAlignment=TextAlignment.Center,
                    HorizontalOptions=LayoutOptions.FillAndExpand,
                    TextColor=GetResourceColor("colorLabel")
                };
                labelAmount.SetBinding(Label.TextProperty,new Binding("SplitAmt",stringFormat:"{0:C}"));
                Grid.SetColumn(labelAmount,2);
                grid.Children.Add(labelAmount);
                return grid;
            });
        }

        ///<summary>Looks up a color resource on this page first, then in the application's resources.</summary>
        private Color GetResourceColor(string key) {
            if(Resources!=null && Resources.TryGetValue(key,out object value) && value is Color) {
                return (Color)value;
            }
            if(Application.Current!=null && Application.Current.Resources.TryGetValue(key,out value) && value is Color) {
                return (Color)value;
            }
            return Color.Default;
        }
    }
}

#pragma warning restore 1591
