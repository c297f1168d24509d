/*
 * Builds the page in code for one eClipboard item: a sheet field list, an image capture panel,
 * treatment and payment plan views, and either Previous/Next or Delete/Save buttons. Bindings on
 * ItemCur.ActionType and IsSheetOnly pick which parts show.
 */
using FFImageLoading.Forms;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using PritaVia.Shared.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SheetPage : PageBase {
        private SheetPage _sheetPage;
        private StackLayout RootView;
        private ODScrollView ScrollViewMain;
        private CachedImage Photo;
        private Button _previousButton;

        /// <summary>
        /// Resources must be assigned before any FindStaticResource call, because the template
        /// selector exists only in the page's own dictionary.
        /// </summary>
        private void InitializeComponent() {
            _sheetPage=this;
            //Field templates used by the sheet field template selector.
            ResourceDictionary resourcesTemplates=new ResourceDictionary();
            resourcesTemplates.Add("medInputGroupTemplate",new DataTemplate(LoadMedInputGroupTemplate));
            resourcesTemplates.Add("radioGroupTemplate",new DataTemplate(LoadRadioGroupTemplate));
            resourcesTemplates.Add("textBoxTemplate",new DataTemplate(LoadTextBoxTemplate));
            resourcesTemplates.Add("textAreaTemplate",new DataTemplate(LoadTextAreaTemplate));
            resourcesTemplates.Add("checkBoxTemplate",new DataTemplate(LoadCheckBoxTemplate));
            resourcesTemplates.Add("comboBoxTemplate",new DataTemplate(LoadComboBoxTemplate));
            resourcesTemplates.Add("signatureTemplate",new DataTemplate(LoadSignatureTemplate));
            resourcesTemplates.Add("checkBoxGroupTemplate",new DataTemplate(LoadCheckBoxGroupTemplate));
            SheetFieldDataTemplateSelector sheetFieldDataTemplateSelector=new SheetFieldDataTemplateSelector();
            sheetFieldDataTemplateSelector.CheckBoxTemplate=(DataTemplate)resourcesTemplates["checkBoxTemplate"];
            sheetFieldDataTemplateSelector.ComboBoxTemplate=(DataTemplate)resourcesTemplates["comboBoxTemplate"];
            sheetFieldDataTemplateSelector.RadioButtonGroupTemplate=(DataTemplate)resourcesTemplates["radioGroupTemplate"];
            sheetFieldDataTemplateSelector.SignatureBoxTemplate=(DataTemplate)resourcesTemplates["signatureTemplate"];
            sheetFieldDataTemplateSelector.TextAreaTemplate=(DataTemplate)resourcesTemplates["textAreaTemplate"];
            sheetFieldDataTemplateSelector.TextBoxTemplate=(DataTemplate)resourcesTemplates["textBoxTemplate"];
            sheetFieldDataTemplateSelector.MedInputGroupTemplate=(DataTemplate)resourcesTemplates["medInputGroupTemplate"];
            sheetFieldDataTemplateSelector.CheckBoxGroupTemplate=(DataTemplate)resourcesTemplates["checkBoxGroupTemplate"];
            resourcesTemplates.Add("sheetFieldDataTemplateSelector",sheetFieldDataTemplateSelector);
            ResourceDictionary resources=new ResourceDictionary();
            resources.MergedDictionaries.Add(new PritaViaResourceDictionary());
            resources.MergedDictionaries.Add(resourcesTemplates);
            Resources=resources;
            SetBinding(Page.TitleProperty,new Binding("ItemCur.Title"));
            IValueConverter enumIsEqualConverter=(IValueConverter)FindStaticResource("EnumIsEqualConverter");
            IValueConverter inverseBoolConverter=(IValueConverter)FindStaticResource("InverseBoolConverter");
            ContentView contentView=new ContentView();
            contentView.ControlTemplate=(ControlTemplate)FindStaticResource("StandAlonePageTemplate");
            RootView=new StackLayout();
            ScrollViewMain=new ODScrollView();
            StackLayout stackScrollContent=new StackLayout();
            //Sheet fields
            StackLayout stackSheet=new StackLayout();
            stackSheet.Padding=new Thickness(8);
            stackSheet.SetBinding(VisualElement.IsVisibleProperty,new Binding("ItemCur.ActionType",converter:enumIsEqualConverter,converterParameter:"Sheet"));
            StackLayout stackFields=new StackLayout();
            stackFields.Padding=new Thickness(0,0,8,0);
            BindableLayout.SetItemTemplateSelector(stackFields,(DataTemplateSelector)FindStaticResource("sheetFieldDataTemplateSelector"));
            stackFields.SetBinding(BindableLayout.ItemsSourceProperty,new Binding("ListSheetFieldBindables"));
            stackFields.HorizontalOptions=LayoutOptions.FillAndExpand;
            OnPlatform<Thickness> marginFields=new OnPlatform<Thickness>();
            marginFields.Android=new Thickness(0,20,0,0);
            marginFields.iOS=new Thickness(0,20,0,0);
            marginFields.WinPhone=new Thickness(0,20,20,0);
            stackFields.Margin=marginFields;
            stackSheet.Children.Add(stackFields);
            stackScrollContent.Children.Add(stackSheet);
            //Image capture
            StackLayout stackImageCapture=new StackLayout();
            stackImageCapture.SetBinding(VisualElement.IsVisibleProperty,new Binding("ItemCur.ActionType",converter:enumIsEqualConverter,converterParameter:"ImageCapture"));
            StackLayout stackImageContent=new StackLayout();
            stackImageContent.HorizontalOptions=LayoutOptions.FillAndExpand;
            Label labelDescription=new Label();
            labelDescription.HorizontalTextAlignment=TextAlignment.Center;
            labelDescription.SetBinding(Label.TextProperty,new Binding("ItemCur.Description",BindingMode.OneWay));
            labelDescription.TextColor=(Color)FindStaticResource("colorLabel");
            labelDescription.VerticalTextAlignment=TextAlignment.Center;
            stackImageContent.Children.Add(labelDescription);
            Photo=new CachedImage();
            StackLayout stackPhotoButtons=new StackLayout();
            stackPhotoButtons.Orientation=StackOrientation.Horizontal;
            stackPhotoButtons.HorizontalOptions=LayoutOptions.CenterAndExpand;
            stackPhotoButtons.SetBinding(VisualElement.WidthRequestProperty,new Binding("Width",source:Photo));
            ODImageButton buttonTakePhoto=new ODImageButton();
            buttonTakePhoto.ButtonImageSource=(ImageSource)((IMarkupExtension)new SvgResourceExtension { Source="PritaVia.Base.Resources.camera_solid.svg" }).ProvideValue(null);
            buttonTakePhoto.ButtonBackgroundColor=(Color)FindStaticResource("colorPrimary");
            buttonTakePhoto.IconColor=(Color)FindStaticResource("colorLight");
            buttonTakePhoto.HorizontalOptions=LayoutOptions.FillAndExpand;
            buttonTakePhoto.SetValue(ODImageButton.ButtonCornerRadiusProperty,4);
            buttonTakePhoto.SetBinding(ODImageButton.ButtonClickCommandProperty,new Binding("TakePhotoCommand"));
            DataTrigger triggerPhotoValid=new DataTrigger(typeof(ODImageButton));
            triggerPhotoValid.Binding=new Binding("IsPhotoValid");
            triggerPhotoValid.Value="true";
            triggerPhotoValid.Setters.Add(new Setter { Property=VisualElement.WidthRequestProperty,Value=-1d });
            buttonTakePhoto.Triggers.Add(triggerPhotoValid);
            DataTrigger triggerPhotoInvalid=new DataTrigger(typeof(ODImageButton));
            triggerPhotoInvalid.Binding=new Binding("IsPhotoValid");
            triggerPhotoInvalid.Value="false";
            triggerPhotoInvalid.Setters.Add(new Setter { Property=VisualElement.WidthRequestProperty,Value=new Binding("Width",source:Photo) });
            buttonTakePhoto.Triggers.Add(triggerPhotoInvalid);
            stackPhotoButtons.Children.Add(buttonTakePhoto);
            ODImageButton buttonRemovePhoto=new ODImageButton();
            buttonRemovePhoto.ButtonImageSource=(ImageSource)((IMarkupExtension)new SvgResourceExtension { Source="PritaVia.Base.Resources.xmark_solid.svg" }).ProvideValue(null);
            buttonRemovePhoto.HorizontalOptions=LayoutOptions.FillAndExpand;
            buttonRemovePhoto.SetValue(ODImageButton.ButtonCornerRadiusProperty,4);
            buttonRemovePhoto.SetValue(ODImageButton.ButtonBackgroundColorProperty,Color.Red);
            buttonRemovePhoto.SetBinding(ODImageButton.ButtonClickCommandProperty,new Binding("RemovePhotoCommand"));
            buttonRemovePhoto.SetBinding(VisualElement.IsVisibleProperty,new Binding("IsPhotoValid"));
            buttonRemovePhoto.SetValue(ODImageButton.IconColorProperty,Color.White);
            stackPhotoButtons.Children.Add(buttonRemovePhoto);
            stackImageContent.Children.Add(stackPhotoButtons);
            Photo.SetBinding(CachedImage.SourceProperty,new Binding("PhotoSource"));
            Photo.HorizontalOptions=LayoutOptions.Center;
            stackImageContent.Children.Add(Photo);
            stackImageCapture.Children.Add(stackImageContent);
            stackScrollContent.Children.Add(stackImageCapture);
            ScrollViewMain.Content=stackScrollContent;
            RootView.Children.Add(ScrollViewMain);
            //Treatment plan
            StackLayout stackTreatmentPlan=new StackLayout();
            stackTreatmentPlan.SetBinding(VisualElement.IsVisibleProperty,new Binding("ItemCur.ActionType",converter:enumIsEqualConverter,converterParameter:"TreatmentPlan"));
            TreatmentPlanView treatmentPlanView=new TreatmentPlanView();
            treatmentPlanView.WidthRequest=1000;
            treatmentPlanView.SetBinding(VisualElement.HeightRequestProperty,new Binding("Height",source:RootView));
            stackTreatmentPlan.Children.Add(treatmentPlanView);
            RootView.Children.Add(stackTreatmentPlan);
            //Payment plan
            StackLayout stackPaymentPlan=new StackLayout();
            stackPaymentPlan.SetBinding(VisualElement.IsVisibleProperty,new Binding("ItemCur.ActionType",converter:enumIsEqualConverter,converterParameter:"PaymentPlan"));
            PaymentPlanView paymentPlanView=new PaymentPlanView();
            paymentPlanView.WidthRequest=1000;
            paymentPlanView.SetBinding(VisualElement.HeightRequestProperty,new Binding("Height",source:RootView));
            stackPaymentPlan.Children.Add(paymentPlanView);
            RootView.Children.Add(stackPaymentPlan);
            BoxView boxSeparator=new BoxView();
            boxSeparator.BackgroundColor=(Color)FindStaticResource("colorSeparator");
            boxSeparator.HeightRequest=1;
            boxSeparator.HorizontalOptions=LayoutOptions.FillAndExpand;
            RootView.Children.Add(boxSeparator);
            //Previous/Next navigation
            Grid gridNavigation=new Grid();
            gridNavigation.ColumnSpacing=8;
            gridNavigation.SetBinding(VisualElement.IsVisibleProperty,new Binding("IsSheetOnly",converter:inverseBoolConverter));
            gridNavigation.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            gridNavigation.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Auto });
            gridNavigation.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            gridNavigation.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            StackLayout stackPrevious=new StackLayout();
            Grid.SetRow(stackPrevious,0);
            Grid.SetColumn(stackPrevious,0);
            stackPrevious.Orientation=StackOrientation.Horizontal;
            _previousButton=new Button();
            _previousButton.SetBinding(Button.CommandProperty,new Binding("PreviousCommand"));
            _previousButton.HorizontalOptions=LayoutOptions.EndAndExpand;
            _previousButton.SetBinding(VisualElement.IsVisibleProperty,new Binding("IsFirstItem",converter:inverseBoolConverter));
            _previousButton.Text="Previous";
            stackPrevious.Children.Add(_previousButton);
            gridNavigation.Children.Add(stackPrevious);
            Label labelProgress=new Label();
            Grid.SetRow(labelProgress,0);
            Grid.SetColumn(labelProgress,1);
            labelProgress.HorizontalTextAlignment=TextAlignment.Center;
            labelProgress.SetBinding(Label.TextProperty,new Binding("ProgressText",BindingMode.OneWay));
            labelProgress.TextColor=(Color)FindStaticResource("colorLabel");
            labelProgress.VerticalTextAlignment=TextAlignment.Center;
            gridNavigation.Children.Add(labelProgress);
            StackLayout stackNext=new StackLayout();
            Grid.SetRow(stackNext,0);
            Grid.SetColumn(stackNext,2);
            stackNext.Orientation=StackOrientation.Horizontal;
            Button buttonNext=new Button();
            buttonNext.SetBinding(Button.CommandProperty,new Binding("NextCommand"));
            buttonNext.HorizontalOptions=LayoutOptions.Start;
            buttonNext.SetBinding(VisualElement.WidthRequestProperty,new Binding("Width",source:_previousButton));
            DataTrigger triggerLastItem=new DataTrigger(typeof(Button));
            triggerLastItem.Binding=new Binding("IsLastItem");
            triggerLastItem.Value="true";
            triggerLastItem.Setters.Add(new Setter { Property=Button.TextProperty,Value="Finish" });
            buttonNext.Triggers.Add(triggerLastItem);
            DataTrigger triggerNotLastItem=new DataTrigger(typeof(Button));
            triggerNotLastItem.Binding=new Binding("IsLastItem");
            triggerNotLastItem.Value="false";
            triggerNotLastItem.Setters.Add(new Setter { Property=Button.TextProperty,Value="Next" });
            buttonNext.Triggers.Add(triggerNotLastItem);
            stackNext.Children.Add(buttonNext);
            gridNavigation.Children.Add(stackNext);
            RootView.Children.Add(gridNavigation);
            //Delete/Save for a single sheet
            Grid gridSheetOnly=new Grid();
            gridSheetOnly.ColumnSpacing=8;
            gridSheetOnly.SetBinding(VisualElement.IsVisibleProperty,new Binding("IsSheetOnly"));
            gridSheetOnly.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            StackLayout stackSheetOnlyButtons=new StackLayout();
            stackSheetOnlyButtons.Orientation=StackOrientation.Horizontal;
            stackSheetOnlyButtons.HorizontalOptions=LayoutOptions.FillAndExpand;
            Button buttonDelete=new Button();
            buttonDelete.Text="Delete";
            buttonDelete.HorizontalOptions=LayoutOptions.EndAndExpand;
            buttonDelete.SetBinding(Button.CommandProperty,new Binding("DeleteSheetCommand"));
            buttonDelete.SetBinding(Button.CommandParameterProperty,new Binding("ItemCur"));
            stackSheetOnlyButtons.Children.Add(buttonDelete);
            Button buttonSave=new Button();
            buttonSave.Text="Save";
            buttonSave.HorizontalOptions=LayoutOptions.StartAndExpand;
            buttonSave.SetBinding(Button.CommandProperty,new Binding("SaveSheetCommand"));
            buttonSave.SetBinding(Button.CommandParameterProperty,new Binding("ItemCur"));
            stackSheetOnlyButtons.Children.Add(buttonSave);
            gridSheetOnly.Children.Add(stackSheetOnlyButtons);
            RootView.Children.Add(gridSheetOnly);
            contentView.Content=RootView;
            SetValue(PageBase.BodyProperty,contentView);
        }

        ///<summary>Looks up a resource in this page's resources, then in the application's resources.</summary>
        private object FindStaticResource(string key) {
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return value;
            }
            // Keys missing from both dictionaries give null.
            if(Application.Current!=null && Application.Current.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
                return value;
            }
            return null;
        }
    }
}
