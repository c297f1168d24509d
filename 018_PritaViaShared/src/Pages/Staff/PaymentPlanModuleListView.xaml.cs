/*
 * Builds a payment plan list in code: a show-closed toggle, a list with a floating add button, and
 * a sign button, all bound by name to the binding context. Row templates and header height switch
 * with device orientation.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
    public partial class PaymentPlanModuleListView : ContentViewBase {
        /// <summary>
        /// The local dictionary is merged into Resources before the orientation states call
        /// GetStaticResource for the row templates, so those lookups find them.
        /// </summary>
        private void InitializeComponent() {
            ResourceDictionary resources=new ResourceDictionary();
            ResourceDictionary resourcesLocal=new ResourceDictionary();
            StackLayout stackLayout=new StackLayout();
            Grid gridHeader=new Grid();
            ODButtonBool buttonShowClosed=new ODButtonBool();
            Frame frame=new Frame();
            ODFloatingButtonView floatingButton=new ODFloatingButtonView();
            ODListView listView=new ODListView(ListViewCachingStrategy.RecycleElement);
            Button buttonSign=new Button();
            _paymentPlanList=this;
            ListView=listView;
            this.Resources=resources;
            //Local resources
            resourcesLocal.Add("ToShortDateConverter",new ToShortDateConverter());
            resourcesLocal.Add("InverseBoolConverter",new InverseBoolConverter());
            Style styleGridHeaderLabel=new Style(typeof(Label));
            styleGridHeaderLabel.Setters.Add(new Setter { Property=Label.PaddingProperty,Value=new Thickness(0) });
            styleGridHeaderLabel.Setters.Add(new Setter { Property=Label.FontAttributesProperty,Value=FontAttributes.Bold });
            styleGridHeaderLabel.Setters.Add(new Setter { Property=Label.TextColorProperty,Value=Color.SlateGray });
            resourcesLocal.Add("GridHeaderLabel",styleGridHeaderLabel);
            Style styleGridFrame=new Style(typeof(Frame));
            styleGridFrame.Setters.Add(new Setter { Property=View.MarginProperty,Value=new Thickness(0,1,1,1) });
            styleGridFrame.Setters.Add(new Setter { Property=Layout.PaddingProperty,Value=new Thickness(2) });
            styleGridFrame.Setters.Add(new Setter { Property=Frame.CornerRadiusProperty,Value=5f });
            resourcesLocal.Add("GridFrame",styleGridFrame);
            DataTemplate templateLandscape=new DataTemplate();
            LandscapeTemplateLoader landscapeTemplateLoader=new LandscapeTemplateLoader();
            landscapeTemplateLoader.parentValues=new object[] { templateLandscape,resourcesLocal,resources,this };
            landscapeTemplateLoader.root=this;
            ((IDataTemplate)templateLandscape).LoadTemplate=landscapeTemplateLoader.LoadDataTemplate;
            resourcesLocal.Add("LandscapeTemplate",templateLandscape);
            DataTemplate templatePortrait=new DataTemplate();
            PortraitTemplateLoader portraitTemplateLoader=new PortraitTemplateLoader();
            portraitTemplateLoader.parentValues=new object[] { templatePortrait,resourcesLocal,resources,this };
            portraitTemplateLoader.root=this;
            ((IDataTemplate)templatePortrait).LoadTemplate=portraitTemplateLoader.LoadDataTemplate;
            resourcesLocal.Add("PortraitTemplate",templatePortrait);
            resources.MergedDictionaries.Add(resourcesLocal);
            resources.MergedDictionaries.Add(new PritaViaResourceDictionary());
            this.Resources=resources;
            stackLayout.VerticalOptions=LayoutOptions.FillAndExpand;
            //Header grid with the show closed toggle
            gridHeader.HeightRequest=150;
            VisualStateGroup groupGridOrientation=new VisualStateGroup();
            VisualState stateGridLandscape=new VisualState();
            stateGridLandscape.Name="Landscape";
            stateGridLandscape.StateTriggers.Add(new OrientationStateTrigger { Orientation=DeviceOrientation.Landscape });
            stateGridLandscape.Setters.Add(new Setter { Property=VisualElement.HeightRequestProperty,Value=150d });
            groupGridOrientation.States.Add(stateGridLandscape);
            VisualState stateGridPortrait=new VisualState();
            stateGridPortrait.Name="Portrait";
            stateGridPortrait.StateTriggers.Add(new OrientationStateTrigger { Orientation=DeviceOrientation.Portrait });
            stateGridPortrait.Setters.Add(new Setter { Property=VisualElement.HeightRequestProperty,Value=100d });
            groupGridOrientation.States.Add(stateGridPortrait);
            VisualStateManager.GetVisualStateGroups(gridHeader).Add(groupGridOrientation);
            buttonShowClosed.SetValue(PritaVia.Base.Controls.ODButton.TextProperty,"Show Closed");
            buttonShowClosed.Margin=new Thickness(5);
            buttonShowClosed.IconUnchecked=GetSvgImageSource("PritaVia.Base.Resources.square_uncheck_regular.svg");
            buttonShowClosed.IconChecked=GetSvgImageSource("PritaVia.Base.Resources.square_check_regular.svg");
            buttonShowClosed.IsCheckedColor=(Color)GetStaticResource("colorSecondary");
            buttonShowClosed.SetBinding(ODButtonBool.ConfirmCheckedProperty,new Binding("ShowClosedToggle_Command"));
            buttonShowClosed.SetBinding(ODButtonBool.IsCheckedProperty,new Binding("ShowClosed"));
            gridHeader.Children.Add(buttonShowClosed);
            stackLayout.Children.Add(gridHeader);
            //Frame holding the list and the floating add button
            frame.Margin=(Device.Idiom==TargetIdiom.Phone) ? new Thickness(0) : new Thickness(5);
            frame.Padding=new Thickness(0);
            frame.IsClippedToBounds=true;
            frame.CornerRadius=(float)GetStaticResource("cornerRadius");
            frame.BackgroundColor=(Color)GetStaticResource("colorLight");
            floatingButton.ButtonImageSource=GetSvgImageSource("PritaVia.Base.Resources.plus_solid.svg");
            floatingButton.IconColor=(Color)GetStaticResource("colorAccent_icon");
            floatingButton.BackgroundColor=(Color)GetStaticResource("colorLight");
            floatingButton.FrameBackgroundColor=(Color)GetStaticResource("colorAccent");
            floatingButton.SetBinding(ODFloatingButtonView.ButtonClickCommandProperty,new Binding("NewPaymentPlan_Command"));
            floatingButton.SetValue(ODFloatingButtonView.LocationProperty,ButtonLocation.BottomRight);
            listView.SetBinding(ItemsView<Cell>.ItemsSourceProperty,new Binding("ListItems"));
            listView.SeparatorVisibility=SeparatorVisibility.Default;
            listView.Footer="";
            listView.BackgroundColor=(Color)GetStaticResource("colorLight");
            listView.HasUnevenRows=true;
            listView.IsPullToRefreshEnabled=false;
            listView.SetBinding(Xamarin.Forms.ListView.SelectedItemProperty,new Binding("SelectedItem",BindingMode.TwoWay));
            VisualStateGroup groupListOrientation=new VisualStateGroup();
            VisualState stateListLandscape=new VisualState();
            stateListLandscape.Name="Landscape";
            stateListLandscape.StateTriggers.Add(new OrientationStateTrigger { Orientation=DeviceOrientation.Landscape });
            stateListLandscape.Setters.Add(new Setter { Property=Xamarin.Forms.ListView.ItemTemplateProperty,Value=GetStaticResource("LandscapeTemplate") });
            groupListOrientation.States.Add(stateListLandscape);
            VisualState stateListPortrait=new VisualState();
            stateListPortrait.Name="Portrait";
            stateListPortrait.StateTriggers.Add(new OrientationStateTrigger { Orientation=DeviceOrientation.Portrait });
            stateListPortrait.Setters.Add(new Setter { Property=Xamarin.Forms.ListView.ItemTemplateProperty,Value=GetStaticResource("PortraitTemplate") });
            groupListOrientation.States.Add(stateListPortrait);
            VisualStateManager.GetVisualStateGroups(listView).Add(groupListOrientation);
            floatingButton.SetValue(ODFloatingButtonView.ViewBehindProperty,listView);
            frame.Content=floatingButton;
            stackLayout.Children.Add(frame);
            //Sign button
            buttonSign.Text="Sign Plans";
            buttonSign.TextColor=(Color)GetStaticResource("colorLabel");
            buttonSign.BackgroundColor=(Color)GetStaticResource("colorAccent");
            buttonSign.SetBinding(Button.CommandProperty,new Binding("SignPaymentPlan_Command"));
            buttonSign.Margin=new Thickness(5);
            buttonSign.CornerRadius=3;
            stackLayout.Children.Add(buttonSign);
            this.Content=stackLayout;
        }

        ///<summary>Looks up a resource by key in this view's resources, then in the application's resources.</summary>
        private object GetStaticResource(string key) {
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return value;
            }
            if(Application.Current!=null && Application.Current.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
                return value;
            }
            return null;
        }

        private ImageSource GetSvgImageSource(string source) {
            SvgResourceExtension svgResourceExtension=new SvgResourceExtension();
            svgResourceExtension.Source=source;
            return (ImageSource)((IMarkupExtension)svgResourceExtension).ProvideValue(null);
        }
    }
}
