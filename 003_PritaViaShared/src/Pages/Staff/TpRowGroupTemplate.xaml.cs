/*
 * Shows the TpRows items as stacked rows, picking phone or tablet row templates by device idiom
 * and switching between horizontal and vertical selectors as the orientation changes.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Staff {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TpRowGroupTemplate : ContentViewBase {
        private TpRowGroupTemplate _tpRows;

        public TpRowGroupTemplate() {
            InitializeComponent();
        }

        /// <summary>
        /// Resources is assigned before any FindStaticResource call, so the colour lookups can
        /// reach the merged dictionaries.
        /// </summary>
        private void InitializeComponent() {
            ResourceDictionary resources = new ResourceDictionary();
            ResourceDictionary localResources = new ResourceDictionary();
            _tpRows = this;
            NameScope.SetNameScope(this, new NameScope());
            NameScope.GetNameScope(this).RegisterName("_tpRows", this);
            Resources = resources;
            Style gridHeaderLabel = new Style(typeof(Label));
            gridHeaderLabel.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) });
            gridHeaderLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            gridHeaderLabel.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.SlateGray });
            localResources.Add("GridHeaderLabel", gridHeaderLabel);
            Style gridFrame = new Style(typeof(Frame));
            gridFrame.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 1, 1, 1) });
            gridFrame.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(5) });
            gridFrame.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 60d });
            gridFrame.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 5f });
            localResources.Add("GridFrame", gridFrame);
            DataTemplate tpRowTotalTablet = new DataTemplate();
            ((IDataTemplate)tpRowTotalTablet).LoadTemplate = new RowTotalTabletLoader {
                parentValues = new object[] { tpRowTotalTablet, localResources, resources, this },
                root = this
            }.LoadDataTemplate;
            localResources.Add("tpRowTotalTablet", tpRowTotalTablet);
            DataTemplate tpRowProcMobile = new DataTemplate();
            ((IDataTemplate)tpRowProcMobile).LoadTemplate = new RowProcMobileLoader {
                parentValues = new object[] { tpRowProcMobile, localResources, resources, this },
                root = this
            }.LoadDataTemplate;
            localResources.Add("tpRowProcMobile", tpRowProcMobile);
            DataTemplate tpRowTotalMobile = new DataTemplate();
            ((IDataTemplate)tpRowTotalMobile).LoadTemplate = new RowTotalMobileLoader {
                parentValues = new object[] { tpRowTotalMobile, localResources, resources, this },
                root = this
            }.LoadDataTemplate;
            localResources.Add("tpRowTotalMobile", tpRowTotalMobile);
            DataTemplate tpRowProcTabletHorizontal = new DataTemplate();
            ((IDataTemplate)tpRowProcTabletHorizontal).LoadTemplate = new RowProcTabletHorizontalLoader {
                parentValues = new object[] { tpRowProcTabletHorizontal, localResources, resources, this },
                root = this
            }.LoadDataTemplate;
            localResources.Add("tpRowProcTabletHorizontal", tpRowProcTabletHorizontal);
            DataTemplate tpRowProcTabletVertical = new DataTemplate();
            ((IDataTemplate)tpRowProcTabletVertical).LoadTemplate = new RowProcTabletVerticalLoader {
                parentValues = new object[] { tpRowProcTabletVertical, localResources, resources, this },
                root = this
            }.LoadDataTemplate;
            localResources.Add("tpRowProcTabletVertical", tpRowProcTabletVertical);
            DataTemplate tpRowTotalTabletHorizontal = new DataTemplate();
            ((IDataTemplate)tpRowTotalTabletHorizontal).LoadTemplate = new RowTotalTabletHorizontalLoader {
                parentValues = new object[] { tpRowTotalTabletHorizontal, localResources, resources, this },
                root = this
            }.LoadDataTemplate;
            localResources.Add("tpRowTotalTabletHorizontal", tpRowTotalTabletHorizontal);
            DataTemplate tpRowTotalTabletVertical = new DataTemplate();
            ((IDataTemplate)tpRowTotalTabletVertical).LoadTemplate = new RowTotalTabletVerticalLoader {
                parentValues = new object[] { tpRowTotalTabletVertical, localResources, resources, this },
                root = this
            }.LoadDataTemplate;
            localResources.Add("tpRowTotalTabletVertical", tpRowTotalTabletVertical);
            bool isTablet = Device.Idiom == TargetIdiom.Tablet;
            TpRowTemplateSelector selectorHorizontal = new TpRowTemplateSelector();
            selectorHorizontal.TpRowProc = isTablet ? tpRowProcTabletHorizontal : tpRowProcMobile;
            selectorHorizontal.TpRowSubTotal = isTablet ? tpRowTotalTabletHorizontal : tpRowTotalMobile;
            selectorHorizontal.TpRowTotal = isTablet ? tpRowTotalTabletHorizontal : tpRowTotalMobile;
            localResources.Add("TpRowTemplateSelectorHorizontal", selectorHorizontal);
            TpRowTemplateSelector selectorVertical = new TpRowTemplateSelector();
            selectorVertical.TpRowProc = isTablet ? tpRowProcTabletVertical : tpRowProcMobile;
            selectorVertical.TpRowSubTotal = isTablet ? tpRowTotalTabletVertical : tpRowTotalMobile;
            selectorVertical.TpRowTotal = isTablet ? tpRowTotalTabletVertical : tpRowTotalMobile;
            localResources.Add("TpRowTemplateSelectorVertical", selectorVertical);
            resources.MergedDictionaries.Add(localResources);
            resources.MergedDictionaries.Add(new PritaViaResourceDictionary());
            BackgroundColor = (Color)FindStaticResource("colorPageBackground");
            Resources = resources;
            StackLayout rows = new StackLayout();
            rows.BackgroundColor = (Color)FindStaticResource("colorPageBackground");
            rows.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("TpRows", source: _tpRows));
            BindableLayout.SetItemTemplateSelector(rows, selectorHorizontal);
            VisualStateGroup orientationStates = new VisualStateGroup();
            VisualState landscape = new VisualState { Name = "Landscape" };
            OrientationStateTrigger landscapeTrigger = new OrientationStateTrigger();
            landscapeTrigger.SetValue(OrientationStateTrigger.OrientationProperty, DeviceOrientation.Landscape);
            landscape.StateTriggers.Add(landscapeTrigger);
            landscape.Setters.Add(new Setter { Property = BindableLayout.ItemTemplateSelectorProperty, Value = selectorHorizontal });
            orientationStates.States.Add(landscape);
            VisualState portrait = new VisualState { Name = "Portrait" };
            OrientationStateTrigger portraitTrigger = new OrientationStateTrigger();
            portraitTrigger.SetValue(OrientationStateTrigger.OrientationProperty, DeviceOrientation.Portrait);
            portrait.StateTriggers.Add(portraitTrigger);
            portrait.Setters.Add(new Setter { Property = BindableLayout.ItemTemplateSelectorProperty, Value = selectorVertical });
            orientationStates.States.Add(portrait);
            VisualStateManager.GetVisualStateGroups(rows).Add(orientationStates);
            Content = rows;
        }

        /// <summary>
        /// Checks this view's own resources first, then the application's; a key found in neither
        /// throws.
        /// </summary>
        private object FindStaticResource(string key) {
            if(Resources != null && Resources.TryGetValue(key, out object value)) {
                return value;
            }
            if(Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
