/*
 * Builds the treatment plan edit page in code, binding heading and note editors, a save button and
 * a device-dependent procedure list to the view model.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class TreatPlanModuleEditPlanPage : PritaVia.Base.PageBase
    {
        private void InitializeComponent() {
            INameScope nameScope=NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this,nameScope);
            nameScope.RegisterName("_EditPlanPage",this);
            if(StyleId==null) {
                StyleId="_EditPlanPage";
            }
            _EditPlanPage=this;
            //Resources
            Style styleGridHeaderLabel=new Style(typeof(Label));
            styleGridHeaderLabel.Setters.Add(new Setter { Property=Label.PaddingProperty,Value=new Thickness(0) });
            styleGridHeaderLabel.Setters.Add(new Setter { Property=Label.FontAttributesProperty,Value=FontAttributes.Bold });
            styleGridHeaderLabel.Setters.Add(new Setter { Property=Label.TextColorProperty,Value=Color.SlateGray });
            Style styleGridFrame=new Style(typeof(Frame));
            styleGridFrame.Setters.Add(new Setter { Property=View.MarginProperty,Value=new Thickness(0,1,1,1) });
            styleGridFrame.Setters.Add(new Setter { Property=Layout.PaddingProperty,Value=new Thickness(5) });
            styleGridFrame.Setters.Add(new Setter { Property=VisualElement.HeightRequestProperty,Value=70d });
            styleGridFrame.Setters.Add(new Setter { Property=Frame.CornerRadiusProperty,Value=5f });
            ResourceDictionary pageResources=new ResourceDictionary();
            pageResources.Add("GridHeaderLabel",styleGridHeaderLabel);
            pageResources.Add("GridFrame",styleGridFrame);
            pageResources.Add("tpProcTablet",new DataTemplate(LoadProcTabletTemplate));
            pageResources.Add("tpProcMobile",new DataTemplate(LoadProcMobileTemplate));
            ResourceDictionary bodyResources=new ResourceDictionary();
            bodyResources.MergedDictionaries.Add(pageResources);
            bodyResources.MergedDictionaries.Add(new PritaViaResourceDictionary());
            ContentView body=new ContentView();
            body.Resources=bodyResources;
            //Page
            this.SetBinding(Page.TitleProperty,"SelectedItem.Heading");
            ToolbarItem toolbarItemSave=new ToolbarItem();
            toolbarItemSave.SetBinding(MenuItem.IsEnabledProperty,"IsNew");
            toolbarItemSave.Text="Save";
            toolbarItemSave.SetBinding(MenuItem.CommandProperty,"SaveTreatPlan_Command");
            ToolbarItems.Add(toolbarItemSave);
            //Floating add button
            ODFloatingButtonView floatingButtonView=new ODFloatingButtonView();
            floatingButtonView.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty,
                new Binding("IsArchived",converter:(IValueConverter)GetStaticResource(bodyResources,"InverseBoolConverter")));
            floatingButtonView.SetBinding(ODFloatingButtonView.ButtonClickCommandProperty,"ManageProcCommand");
            floatingButtonView.FrameBackgroundColor=(Color)GetStaticResource(bodyResources,"colorAccent");
            floatingButtonView.IconColor=(Color)GetStaticResource(bodyResources,"colorAccent_icon");
            floatingButtonView.ButtonImageSource=(ImageSource)new SvgResourceExtension { Source="PritaVia.Base.Resources.plus_solid.svg" }.ProvideValue(null);
            ScrollView scrollView=new ScrollView();
            StackLayout stackMain=new StackLayout();
            //Heading and note
            Frame frameTreatPlan=new Frame();
            frameTreatPlan.Margin=Device.Idiom==TargetIdiom.Tablet ? new Thickness(5) : new Thickness(0);
            frameTreatPlan.CornerRadius=(float)GetStaticResource(bodyResources,"cornerRadius");
            frameTreatPlan.IsClippedToBounds=true;
            StackLayout stackTreatPlan=new StackLayout();
            stackTreatPlan.Margin=new Thickness(5);
            Frame frameHeading=new Frame();
            frameHeading.Style=styleGridFrame;
            StackLayout stackHeading=new StackLayout();
            stackHeading.BackgroundColor=Color.White;
            stackHeading.Margin=new Thickness(1);
            stackHeading.Padding=new Thickness(0);
            Label labelHeading=new Label();
            labelHeading.Text="Heading";
            labelHeading.Style=styleGridHeaderLabel;
            stackHeading.Children.Add(labelHeading);
            ODEditor editorHeading=new ODEditor();
            editorHeading.SetBinding(Editor.TextProperty,"SelectedItem.Heading");
            stackHeading.Children.Add(editorHeading);
            frameHeading.Content=stackHeading;
            stackTreatPlan.Children.Add(frameHeading);
            Frame frameNote=new Frame();
            frameNote.Style=styleGridFrame;
            frameNote.HeightRequest=140;
            StackLayout stackNote=new StackLayout();
            stackNote.BackgroundColor=Color.White;
            stackNote.Margin=new Thickness(1);
            stackNote.Padding=new Thickness(0);
            Label labelNote=new Label();
            labelNote.Text="Note";
            labelNote.Style=styleGridHeaderLabel;
            stackNote.Children.Add(labelNote);
            ODEditor editorNote=new ODEditor();
            editorNote.SetBinding(Editor.TextProperty,"SelectedItem.Note");
            editorNote.SetValue(ODEditor.MaxLinesProperty,5);
            editorNote.BackgroundColor=Color.Transparent;
            editorNote.VerticalOptions=LayoutOptions.FillAndExpand;
            stackNote.Children.Add(editorNote);
            frameNote.Content=stackNote;
            stackTreatPlan.Children.Add(frameNote);
            frameTreatPlan.Content=stackTreatPlan;
            stackMain.Children.Add(frameTreatPlan);
            //Procedures
            Label labelProcedures=new Label();
            labelProcedures.Text="Procedures";
            labelProcedures.HorizontalOptions=LayoutOptions.Center;
            if(Device.RuntimePlatform==Device.iOS) {
                labelProcedures.FontSize=Device.GetNamedSize(NamedSize.Large,typeof(Label));
            }
            else if(Device.RuntimePlatform==Device.Android) {
                labelProcedures.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
            }
            labelProcedures.FontAttributes=FontAttributes.Bold;
            stackMain.Children.Add(labelProcedures);
            StackLayout stackProcs=new StackLayout();
            stackProcs.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsArchived",converter:(IValueConverter)GetStaticResource(bodyResources,"InverseBoolConverter")));
            stackProcs.SetBinding(BindableLayout.ItemsSourceProperty,"ListProcsPriority");
            BindableLayout.SetItemTemplate(stackProcs,
                (DataTemplate)(Device.Idiom==TargetIdiom.Tablet ? pageResources["tpProcTablet"] : pageResources["tpProcMobile"]));
            stackMain.Children.Add(stackProcs);
            scrollView.Content=stackMain;
            floatingButtonView.SetValue(ODFloatingButtonView.ViewBehindProperty,scrollView);
            body.Content=floatingButtonView;
            SetValue(PageBase.BodyProperty,body);
        }

        /// <summary>
        /// Looks in the given dictionary first, then falls back to the application resources if the
        /// key is not found there.
        /// </summary>
        private static object GetStaticResource(ResourceDictionary resources,string key) {
            if(resources.TryGetValue(key,out object value)) {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
