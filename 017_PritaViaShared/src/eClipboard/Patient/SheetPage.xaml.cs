/*
 * Builds the sheet page's view tree in code, showing the sheet, photo, treatment-plan or
 * payment-plan section that matches the bound item's action type, with navigation or save/delete
 * buttons.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using FFImageLoading.Forms;

namespace PritaVia.Shared.eClipboard.Patient {
    public partial class SheetPage : PageBase {
        private void InitializeComponent() {
            ResourceDictionary pageResources=new ResourceDictionary();
            ResourceDictionary templateResources=new ResourceDictionary();
            _sheetPage=this;
            Resources=pageResources;
            pageResources.MergedDictionaries.Add(new PritaViaResourceDictionary());
            DataTemplate medInputGroupTemplate=new DataTemplate(LoadMedInputGroupTemplate);
            templateResources.Add("medInputGroupTemplate",medInputGroupTemplate);
            DataTemplate radioGroupTemplate=new DataTemplate(LoadRadioGroupTemplate);
            templateResources.Add("radioGroupTemplate",radioGroupTemplate);
            DataTemplate textBoxTemplate=new DataTemplate(LoadTextBoxTemplate);
            templateResources.Add("textBoxTemplate",textBoxTemplate);
            DataTemplate textAreaTemplate=new DataTemplate(LoadTextAreaTemplate);
            templateResources.Add("textAreaTemplate",textAreaTemplate);
            DataTemplate checkBoxTemplate=new DataTemplate(LoadCheckBoxTemplate);
            templateResources.Add("checkBoxTemplate",checkBoxTemplate);
            DataTemplate comboBoxTemplate=new DataTemplate(LoadComboBoxTemplate);
            templateResources.Add("comboBoxTemplate",comboBoxTemplate);
            DataTemplate signatureTemplate=new DataTemplate(LoadSignatureTemplate);
            templateResources.Add("signatureTemplate",signatureTemplate);
            DataTemplate checkBoxGroupTemplate=new DataTemplate(LoadCheckBoxGroupTemplate);
            templateResources.Add("checkBoxGroupTemplate",checkBoxGroupTemplate);
            SheetFieldDataTemplateSelector sheetFieldDataTemplateSelector=new SheetFieldDataTemplateSelector();
            sheetFieldDataTemplateSelector.CheckBoxTemplate=checkBoxTemplate;
            sheetFieldDataTemplateSelector.ComboBoxTemplate=comboBoxTemplate;
            sheetFieldDataTemplateSelector.RadioButtonGroupTemplate=radioGroupTemplate;
            sheetFieldDataTemplateSelector.SignatureBoxTemplate=signatureTemplate;
            sheetFieldDataTemplateSelector.TextAreaTemplate=textAreaTemplate;
            sheetFieldDataTemplateSelector.TextBoxTemplate=textBoxTemplate;
            sheetFieldDataTemplateSelector.MedInputGroupTemplate=medInputGroupTemplate;
            sheetFieldDataTemplateSelector.CheckBoxGroupTemplate=checkBoxGroupTemplate;
            templateResources.Add("sheetFieldDataTemplateSelector",sheetFieldDataTemplateSelector);
            pageResources.MergedDictionaries.Add(templateResources);
            SetBinding(Page.TitleProperty,new Binding("ItemCur.Title"));
            Resources=pageResources;
            ContentView contentView=new ContentView();
            contentView.ControlTemplate=(ControlTemplate)FindResource("StandAlonePageTemplate");
            StackLayout rootView=new StackLayout();
            RootView=rootView;
            //Sheet fields
            ODScrollView scrollViewMain=new ODScrollView();
            ScrollViewMain=scrollViewMain;
            StackLayout scrollContent=new StackLayout();
            StackLayout sheetLayout=new StackLayout();
            sheetLayout.Padding=new Thickness(8);
            sheetLayout.SetBinding(VisualElement.IsVisibleProperty,new Binding("ItemCur.ActionType",
                converter:(IValueConverter)FindResource("EnumIsEqualConverter"),converterParameter:"Sheet"));
            StackLayout fieldsLayout=new StackLayout();
            fieldsLayout.Padding=new Thickness(0,0,8,0);
            BindableLayout.SetItemTemplateSelector(fieldsLayout,sheetFieldDataTemplateSelector);
            fieldsLayout.SetBinding(BindableLayout.ItemsSourceProperty,new Binding("ListSheetFieldBindables"));
            fieldsLayout.HorizontalOptions=LayoutOptions.FillAndExpand;
            OnPlatform<Thickness> fieldsMargin=new OnPlatform<Thickness> {
                Android=new Thickness(0,20,0,0),
                iOS=new Thickness(0,20,0,0),
                WinPhone=new Thickness(0,20,20,0)
            };
            fieldsLayout.Margin=fieldsMargin;
            sheetLayout.Children.Add(fieldsLayout);
            scrollContent.Children.Add(sheetLayout);
            //Image capture
            StackLayout imageCaptureLayout=new StackLayout();
            imageCaptureLayout.SetBinding(VisualElement.IsVisibleProperty,new Binding("ItemCur.ActionType",
                converter:(IValueConverter)FindResource("EnumIsEqualConverter"),converterParameter:"ImageCapture"));
            StackLayout imageCaptureContent=new StackLayout();
            imageCaptureContent.HorizontalOptions=LayoutOptions.FillAndExpand;
            Label labelDescription=new Label();
            labelDescription.HorizontalTextAlignment=TextAlignment.Center;
            labelDescription.SetBinding(Label.TextProperty,new Binding("ItemCur.Description",BindingMode.TwoWay));
            labelDescription.TextColor=(Color)FindResource("colorLabelDark");
            labelDescription.VerticalTextAlignment=TextAlignment.Center;
            imageCaptureContent.Children.Add(labelDescription);
            CachedImage photo=new CachedImage();
            Photo=photo;
            StackLayout photoButtons=new StackLayout();
            photoButtons.Orientation=StackOrientation.Horizontal;
            photoButtons.HorizontalOptions=LayoutOptions.CenterAndExpand;
            photoButtons.SetBinding(VisualElement.WidthRequestProperty,new Binding("Width",source:photo));
            ODImageButton takePhotoButton=new ODImageButton();
            takePhotoButton.ButtonImageSource=(ImageSource)((IMarkupExtension)new SvgResourceExtension { Source="PritaVia.Base.Resources.camera_solid.svg" }).ProvideValue(null);
            takePhotoButton.ButtonBackgroundColor=(Color)FindResource("colorDark1");
            takePhotoButton.IconColor=(Color)FindResource("colorLight1");
            takePhotoButton.HorizontalOptions=LayoutOptions.FillAndExpand;
            takePhotoButton.SetValue(ODImageButton.ButtonCornerRadiusProperty,4);
            takePhotoButton.SetBinding(ODImageButton.ButtonClickCommandProperty,new Binding("TakePhotoCommand"));
            DataTrigger triggerPhotoValid=new DataTrigger(typeof(ODImageButton)) {
                Binding=new Binding("IsPhotoValid"),
                Value="true"
            };
            triggerPhotoValid.Setters.Add(new Setter { Property=VisualElement.WidthRequestProperty,Value=-1d });
            takePhotoButton.Triggers.Add(triggerPhotoValid);
            DataTrigger triggerPhotoInvalid=new DataTrigger(typeof(ODImageButton)) {
                Binding=new Binding("IsPhotoValid"),
                Value="false"
            };
            triggerPhotoInvalid.Setters.Add(new Setter { Property=VisualElement.WidthRequestProperty,Value=new Binding("Width",source:photo) });
            takePhotoButton.Triggers.Add(triggerPhotoInvalid);
            photoButtons.Children.Add(takePhotoButton);
            ODImageButton removePhotoButton=new ODImageButton();
            removePhotoButton.ButtonImageSource=(ImageSource)((IMarkupExtension)new SvgResourceExtension { Source="PritaVia.Base.Resources.xmark_solid.svg" }).ProvideValue(null);
            removePhotoButton.HorizontalOptions=LayoutOptions.FillAndExpand;
            removePhotoButton.SetValue(ODImageButton.ButtonCornerRadiusProperty,4);
            removePhotoButton.SetValue(ODImageButton.ButtonBackgroundColorProperty,Color.Red);
            removePhotoButton.SetBinding(ODImageButton.ButtonClickCommandProperty,new Binding("RemovePhotoCommand"));
            removePhotoButton.SetBinding(VisualElement.IsVisibleProperty,new Binding("IsPhotoValid"));
            removePhotoButton.SetValue(ODImageButton.IconColorProperty,Color.White);
            photoButtons.Children.Add(removePhotoButton);
            imageCaptureContent.Children.Add(photoButtons);
            photo.SetBinding(CachedImage.SourceProperty,new Binding("PhotoSource"));
            photo.HorizontalOptions=LayoutOptions.Center;
            imageCaptureContent.Children.Add(photo);
            imageCaptureLayout.Children.Add(imageCaptureContent);
            scrollContent.Children.Add(imageCaptureLayout);
            scrollViewMain.Content=scrollContent;
            rootView.Children.Add(scrollViewMain);
            //Treatment plan
            StackLayout treatmentPlanLayout=new StackLayout();
            treatmentPlanLayout.SetBinding(VisualElement.IsVisibleProperty,new Binding("ItemCur.ActionType",
                converter:(IValueConverter)FindResource("EnumIsEqualConverter"),converterParameter:"TreatmentPlan"));
            TreatmentPlanView treatmentPlanView=new TreatmentPlanView();
            treatmentPlanView.WidthRequest=1000;
            treatmentPlanView.SetBinding(VisualElement.HeightRequestProperty,new Binding("Height",source:rootView));
            treatmentPlanLayout.Children.Add(treatmentPlanView);
            rootView.Children.Add(treatmentPlanLayout);
            //Payment plan
            StackLayout paymentPlanLayout=new StackLayout();
            paymentPlanLayout.SetBinding(VisualElement.IsVisibleProperty,new Binding("ItemCur.ActionType",
                converter:(IValueConverter)FindResource("EnumIsEqualConverter"),converterParameter:"PaymentPlan"));
            PaymentPlanView paymentPlanView=new PaymentPlanView();
            paymentPlanView.WidthRequest=1000;
            paymentPlanView.SetBinding(VisualElement.HeightRequestProperty,new Binding("Height",source:rootView));
            paymentPlanLayout.Children.Add(paymentPlanView);
            rootView.Children.Add(paymentPlanLayout);
            BoxView separator=new BoxView();
            separator.BackgroundColor=(Color)FindResource("colorSeparator");
            separator.HeightRequest=1;
            separator.HorizontalOptions=LayoutOptions.FillAndExpand;
            rootView.Children.Add(separator);
            //Navigation
            Grid gridNavigation=new Grid();
            gridNavigation.ColumnSpacing=8;
            gridNavigation.SetBinding(VisualElement.IsVisibleProperty,new Binding("IsSheetOnly",
                converter:(IValueConverter)FindResource("InverseBoolConverter")));
            gridNavigation.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            gridNavigation.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Auto });
            gridNavigation.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            gridNavigation.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            StackLayout previousLayout=new StackLayout();
            Grid.SetRow(previousLayout,0);
            Grid.SetColumn(previousLayout,0);
            previousLayout.Orientation=StackOrientation.Horizontal;
            Button previousButton=new Button();
            _previousButton=previousButton;
            previousButton.SetBinding(Button.CommandProperty,new Binding("PreviousCommand"));
            previousButton.HorizontalOptions=LayoutOptions.EndAndExpand;
            previousButton.SetBinding(VisualElement.IsVisibleProperty,new Binding("IsFirstItem",
                converter:(IValueConverter)FindResource("InverseBoolConverter")));
            previousButton.Text="Previous";
            previousLayout.Children.Add(previousButton);
            gridNavigation.Children.Add(previousLayout);
            Label labelProgress=new Label();
            Grid.SetRow(labelProgress,0);
            Grid.SetColumn(labelProgress,1);
            labelProgress.HorizontalTextAlignment=TextAlignment.Center;
            labelProgress.SetBinding(Label.TextProperty,new Binding("ProgressText",BindingMode.TwoWay));
            labelProgress.TextColor=(Color)FindResource("colorLabelDark");
            labelProgress.VerticalTextAlignment=TextAlignment.Center;
            gridNavigation.Children.Add(labelProgress);
            StackLayout nextLayout=new StackLayout();
            Grid.SetRow(nextLayout,0);
            Grid.SetColumn(nextLayout,2);
            nextLayout.Orientation=StackOrientation.Horizontal;
            Button nextButton=new Button();
            nextButton.SetBinding(Button.CommandProperty,new Binding("NextCommand"));
            nextButton.HorizontalOptions=LayoutOptions.Start;
            nextButton.SetBinding(VisualElement.WidthRequestProperty,new Binding("Width",source:previousButton));
            DataTrigger triggerLastItem=new DataTrigger(typeof(Button)) {
                Binding=new Binding("IsLastItem"),
                Value="true"
            };
            triggerLastItem.Setters.Add(new Setter { Property=Button.TextProperty,Value="Finish" });
            nextButton.Triggers.Add(triggerLastItem);
            DataTrigger triggerNotLastItem=new DataTrigger(typeof(Button)) {
                Binding=new Binding("IsLastItem"),
                Value="false"
            };
            triggerNotLastItem.Setters.Add(new Setter { Property=Button.TextProperty,Value="Next" });
            nextButton.Triggers.Add(triggerNotLastItem);
            nextLayout.Children.Add(nextButton);
            gridNavigation.Children.Add(nextLayout);
            rootView.Children.Add(gridNavigation);
            //Sheet only
            Grid gridSheetOnly=new Grid();
            gridSheetOnly.ColumnSpacing=8;
            gridSheetOnly.SetBinding(VisualElement.IsVisibleProperty,new Binding("IsSheetOnly"));
            gridSheetOnly.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            StackLayout sheetOnlyButtons=new StackLayout();
            sheetOnlyButtons.Orientation=StackOrientation.Horizontal;
            sheetOnlyButtons.HorizontalOptions=LayoutOptions.FillAndExpand;
            Button deleteButton=new Button();
            deleteButton.Text="Delete";
            deleteButton.HorizontalOptions=LayoutOptions.EndAndExpand;
            deleteButton.SetBinding(Button.CommandProperty,new Binding("DeleteSheetCommand"));
            deleteButton.SetBinding(Button.CommandParameterProperty,new Binding("ItemCur"));
            sheetOnlyButtons.Children.Add(deleteButton);
            Button saveButton=new Button();
            saveButton.Text="Save";
            saveButton.HorizontalOptions=LayoutOptions.StartAndExpand;
            saveButton.SetBinding(Button.CommandProperty,new Binding("SaveSheetCommand"));
            saveButton.SetBinding(Button.CommandParameterProperty,new Binding("ItemCur"));
            sheetOnlyButtons.Children.Add(saveButton);
            gridSheetOnly.Children.Add(sheetOnlyButtons);
            rootView.Children.Add(gridSheetOnly);
            contentView.Content=rootView;
            SetValue(PageBase.BodyProperty,contentView);
        }

        /// <summary>
        /// Looks up a key in the page's resources first, then the application's, and returns null
        /// if neither has it.
        /// </summary>
        private object FindResource(string key) {
            if(Resources!=null && Resources.TryGetValue(key,out object value)) {
                return value;
            }
            if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
                return value;
            }
            return null;
        }
    }
}
