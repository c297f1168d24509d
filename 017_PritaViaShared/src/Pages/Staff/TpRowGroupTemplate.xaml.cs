/*
 * Lays this view's TpRows out in a stack, choosing each row's template by row type and by tablet
 * or phone idiom.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PritaVia.Shared.Pages.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TpRowGroupTemplate : ContentViewBase {

        public TpRowGroupTemplate() {

            InitializeComponent();
        }

        private void InitializeComponent() {
            StyleId = "_tpRows";
            var tpRowProcTablet = new DataTemplate(LoadTpRowProcTablet);
            var tpRowTotalTablet = new DataTemplate(LoadTpRowTotalTablet);
            var tpRowProcMobile = new DataTemplate(LoadTpRowProcMobile);
            var tpRowTotalMobile = new DataTemplate(LoadTpRowTotalMobile);
            bool isTablet = Device.Idiom == TargetIdiom.Tablet;
            var tpRowTemplateSelector = new TpRowTemplateSelector {
                TpRowProc = isTablet ? tpRowProcTablet : tpRowProcMobile,
                TpRowSubTotal = isTablet ? tpRowTotalTablet : tpRowTotalMobile,
                TpRowTotal = isTablet ? tpRowTotalTablet : tpRowTotalMobile,
            };
            Resources = new ResourceDictionary {
                { "tpRowProcTablet", tpRowProcTablet },
                { "tpRowTotalTablet", tpRowTotalTablet },
                { "tpRowProcMobile", tpRowProcMobile },
                { "tpRowTotalMobile", tpRowTotalMobile },
                { "TpRowTemplateSelector", tpRowTemplateSelector },
            };
            var stackRows = new StackLayout();
            stackRows.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("TpRows", source: this));
            BindableLayout.SetItemTemplateSelector(stackRows, tpRowTemplateSelector);
            Content = stackRows;
        }
    }
}
