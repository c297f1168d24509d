/*
 * Builds the page in code by registering one template per sheet field kind with a selector, then
 * stacking sections shown only for the current item's action type, plus either navigation buttons
 * or save/delete buttons depending on IsSheetOnly.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using System.ComponentModel.Design;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using Xamarin.Essentials;

namespace PritaVia.Shared.eClipboard.Patient
{
    public partial class SheetPage : PageBase
    {
        private SheetPage _sheetPage;
        private StackLayout RootView;
        private ODScrollView ScrollViewMain;
        private CachedImage Photo;
        private Button _previousButton;

        private void InitializeComponent()
        {
            _sheetPage=this;
            ResourceDictionary resources=new ResourceDictionary();
            Resources=resources;
            resources.MergedDictionaries.Add(new PritaViaResourceDictionary());
            //Templates used to show each kind of sheet field.
            ResourceDictionary templates=new ResourceDictionary();
            DataTemplate medInputGroupTemplate=CreateMedInputGroupSheetTemplate();
            templates.Add("medInputGroupTemplate",medInputGroupTemplate);
            DataTemplate radioGroupTemplate=CreateRadioGroupSheetTemplate();
            templates.Add("radioGroupTemplate",radioGroupTemplate);
            DataTemplate textBoxTemplate=CreateTextBoxSheetTemplate();
            templates.Add("textBoxTemplate",textBoxTemplate);
            DataTemplate textAreaTemplate=CreateTextAreaSheetTemplate();
            templates.Add("textAreaTemplate",textAreaTemplate);
            DataTemplate checkBoxTemplate=CreateCheckBoxSheetTemplate();
            templates.Add("checkBoxTemplate",checkBoxTemplate);
            DataTemplate comboBoxTemplate=CreateComboBoxSheetTemplate();
            templates.Add("comboBoxTemplate",comboBoxTemplate);
            DataTemplate signatureTemplate=CreateSignatureBoxSheetTemplate();
            templates.Add("signatureTemplate",signatureTemplate);
            DataTemplate checkBoxGroupTemplate=CreateCheckBoxGroupSheetTemplate();
            templates.Add("checkBoxGroupTemplate",checkBoxGroupTemplate);
            SheetFieldDataTemplateSelector sheetFieldDataTemplateSelector=new SheetFieldDataTemplateSelector();
            sheetFieldDataTemplateSelector.CheckBoxTemplate=checkBoxTemplate;
            sheetFieldDataTemplateSelector.ComboBoxTemplate=comboBoxTemplate;
            sheetFieldDataTemplateSelector.RadioButtonGroupTemplate=radioGroupTemplate;
            sheetFieldDataTemplateSelector.SignatureBoxTemplate=signatureTemplate;
            sheetFieldDataTemplateSelector.TextAreaTemplate=textAreaTemplate;
            sheetFieldDataTemplateSelector.TextBoxTemplate=textBoxTemplate;
            sheetFieldDataTemplateSelector.MedInputGroupTemplate=medInputGroupTemplate;
            sheetFieldDataTemplateSelector.CheckBoxGroupTemplate=checkBoxGroupTemplate;
            templates.Add("sheetFieldDataTemplateSelector",sheetFieldDataTemplateSelector);
            resources.MergedDictionaries.Add(templates);
            this.SetBinding(Page.TitleProperty,"ItemCur.Title");
            Resources=resources;
            ContentView contentView=new ContentView();
            contentView.ControlTemplate=(ControlTemplate)GetStaticResource("StandAlonePageTemplate");
            RootView=new StackLayout();
            ScrollViewMain=new ODScrollView();
            StackLayout stackScrollContent=new StackLayout();
            //Sheet fields
            StackLayout stackSheet=new StackLayout();
            stackSheet.Padding=new Thickness(8);
            stackSheet.SetBinding(VisualElement.IsVisibleProperty,GetActionTypeBinding("Sheet"));
            StackLayout stackSheetFields=new StackLayout();
            stackSheetFields.Padding=new Thickness(0,0,8,0);
            BindableLayout.SetItemTemplateSelector(stackSheetFields,sheetFieldDataTemplateSelector);
            stackSheetFields.SetBinding(BindableLayout.ItemsSourceProperty,"ListSheetFieldBindables");
            stackSheetFields.HorizontalOptions=LayoutOptions.FillAndExpand;
            if(Device.RuntimePlatform==Device.UWP) {
                stackSheetFields.Margin=new Thickness(0,20,20,0);
            }
            else {
                stackSheetFields.Margin=new Thickness(0,20,0,0);
            }
            stackSheet.Children.Add(stackSheetFields);
            stackScrollContent.Children.Add(stackSheet);
            //Image capture
            StackLayout stackImageCapture=new StackLayout();
            stackImageCapture.SetBinding(VisualElement.IsVisibleProperty,GetActionTypeBinding("ImageCapture"));
            StackLayout stackImageCaptureContent=new StackLayout();
            stackImageCaptureContent.HorizontalOptions=LayoutOptions.FillAndExpand;
            Photo=new CachedImage();
            Label labelDescription=new Label();
            labelDescription.HorizontalTextAlignment=TextAlignment.Center;
            labelDescription.SetBinding(Label.TextProperty,new Binding("ItemCur.Description",BindingMode.OneWay));
            labelDescription.TextColor=(Color)GetStaticResource("colorLabel");
            labelDescription.VerticalTextAlignment=TextAlignment.Center;
            stackImageCaptureContent.Children.Add(labelDescription);
            StackLayout stackPhotoButtons=new StackLayout();
            stackPhotoButtons.Orientation=StackOrientation.Horizontal;
            stackPhotoButtons.HorizontalOptions=LayoutOptions.CenterAndExpand;
            stackPhotoButtons.SetBinding(VisualElement.WidthRequestProperty,new Binding("Width",source:Photo));
            ODImageButton buttonTakePhoto=new ODImageButton();
            buttonTakePhoto.ButtonImageSource=GetSvgImageSource("PritaVia.Base.Resources.camera_solid.svg");
            buttonTakePhoto.ButtonBackgroundColor=(Color)GetStaticResource("colorPrimary");
            buttonTakePhoto.IconColor=(Color)GetStaticResource("colorLight");
            buttonTakePhoto.HorizontalOptions=LayoutOptions.FillAndExpand;
            buttonTakePhoto.SetValue(ODImageButton.ButtonCornerRadiusProperty,4);
            buttonTakePhoto.SetBinding(ODImageButton.ButtonClickCommandProperty,"TakePhotoCommand");
            DataTrigger triggerPhotoValid=new DataTrigger(typeof(ODImageButton));
            triggerPhotoValid.Binding=new Binding("IsPhotoValid");
            triggerPhotoValid.Value=true;
            triggerPhotoValid.Setters.Add(new Setter { Property=VisualElement.WidthRequestProperty,Value=-1d });
            buttonTakePhoto.Triggers.Add(triggerPhotoValid);
            DataTrigger triggerPhotoInvalid=new DataTrigger(typeof(ODImageButton));
            triggerPhotoInvalid.Binding=new Binding("IsPhotoValid");
            triggerPhotoInvalid.Value=false;
            triggerPhotoInvalid.Setters.Add(new Setter { Property=VisualElement.WidthRequestProperty,Value=new Binding("Width",source:Photo) });
            buttonTakePhoto.Triggers.Add(triggerPhotoInvalid);
            stackPhotoButtons.Children.Add(buttonTakePhoto);
            ODImageButton buttonRemovePhoto=new ODImageButton();
            buttonRemovePhoto.ButtonImageSource=GetSvgImageSource("PritaVia.Base.Resources.xmark_solid.svg");
            buttonRemovePhoto.HorizontalOptions=LayoutOptions.FillAndExpand;
            buttonRemovePhoto.SetValue(ODImageButton.ButtonCornerRadiusProperty,4);
            buttonRemovePhoto.SetValue(ODImageButton.ButtonBackgroundColorProperty,Color.Red);
            buttonRemovePhoto.SetBinding(ODImageButton.ButtonClickCommandProperty,"RemovePhotoCommand");
            buttonRemovePhoto.SetBinding(VisualElement.IsVisibleProperty,"IsPhotoValid");
            buttonRemovePhoto.SetValue(ODImageButton.IconColorProperty,Color.White);
            stackPhotoButtons.Children.Add(buttonRemovePhoto);
            stackImageCaptureContent.Children.Add(stackPhotoButtons);
            Photo.SetBinding(CachedImage.SourceProperty,"PhotoSource");
            Photo.HorizontalOptions=LayoutOptions.Center;
            stackImageCaptureContent.Children.Add(Photo);
            stackImageCapture.Children.Add(stackImageCaptureContent);
            stackScrollContent.Children.Add(stackImageCapture);
            ScrollViewMain.Content=stackScrollContent;
            RootView.Children.Add(ScrollViewMain);
            //Treatment plan
            StackLayout stackTreatmentPlan=new StackLayout();
            stackTreatmentPlan.SetBinding(VisualElement.IsVisibleProperty,GetActionTypeBinding("TreatmentPlan"));
            TreatmentPlanView treatmentPlanView=new TreatmentPlanView();
            treatmentPlanView.WidthRequest=1000;
            stackTreatmentPlan.VerticalOptions=LayoutOptions.FillAndExpand;
            treatmentPlanView.VerticalOptions=LayoutOptions.FillAndExpand;
            stackTreatmentPlan.Children.Add(treatmentPlanView);
            RootView.Children.Add(stackTreatmentPlan);
            //Payment plan
            StackLayout stackPaymentPlan=new StackLayout();
            stackPaymentPlan.SetBinding(VisualElement.IsVisibleProperty,GetActionTypeBinding("PaymentPlan"));
            PaymentPlanView paymentPlanView=new PaymentPlanView();
            paymentPlanView.WidthRequest=1000;
            stackPaymentPlan.VerticalOptions=LayoutOptions.FillAndExpand;
            paymentPlanView.VerticalOptions=LayoutOptions.FillAndExpand;
            stackPaymentPlan.Children.Add(paymentPlanView);
            RootView.Children.Add(stackPaymentPlan);
            BoxView boxSeparator=new BoxView();
            boxSeparator.BackgroundColor=(Color)GetStaticResource("colorSeparator");
            boxSeparator.HeightRequest=1;
            boxSeparator.HorizontalOptions=LayoutOptions.FillAndExpand;
            RootView.Children.Add(boxSeparator);
            //Previous/Next navigation
            Grid gridNavigation=new Grid();
            gridNavigation.ColumnSpacing=8;
            gridNavigation.SetBinding(VisualElement.IsVisibleProperty,new Binding("IsSheetOnly",converter:(IValueConverter)GetStaticResource("InverseBoolConverter")));
            gridNavigation.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            gridNavigation.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Auto });
            gridNavigation.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
            gridNavigation.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            StackLayout stackPrevious=new StackLayout();
            stackPrevious.Orientation=StackOrientation.Horizontal;
            _previousButton=new Button();
            _previousButton.SetBinding(Button.CommandProperty,"PreviousCommand");
            _previousButton.HorizontalOptions=LayoutOptions.EndAndExpand;
            _previousButton.SetBinding(VisualElement.IsVisibleProperty,new Binding("IsFirstItem",converter:(IValueConverter)GetStaticResource("InverseBoolConverter")));
            _previousButton.Text="Previous";
            stackPrevious.Children.Add(_previousButton);
            gridNavigation.Children.Add(stackPrevious,0,0);
            Label labelProgress=new Label();
            labelProgress.HorizontalTextAlignment=TextAlignment.Center;
            labelProgress.SetBinding(Label.TextProperty,new Binding("ProgressText",BindingMode.OneWay));
            labelProgress.TextColor=(Color)GetStaticResource("colorLabel");
            labelProgress.VerticalTextAlignment=TextAlignment.Center;
            gridNavigation.Children.Add(labelProgress,1,0);
            StackLayout stackNext=new StackLayout();
            stackNext.Orientation=StackOrientation.Horizontal;
            Button buttonNext=new Button();
            buttonNext.SetBinding(Button.CommandProperty,"NextCommand");
            buttonNext.HorizontalOptions=LayoutOptions.Start;
            buttonNext.SetBinding(VisualElement.WidthRequestProperty,new Binding("Width",source:_previousButton));
            DataTrigger triggerLastItem=new DataTrigger(typeof(Button));
            triggerLastItem.Binding=new Binding("IsLastItem");
            triggerLastItem.Value=true;
            triggerLastItem.Setters.Add(new Setter { Property=Button.TextProperty,Value="Finish" });
            buttonNext.Triggers.Add(triggerLastItem);
            DataTrigger triggerNotLastItem=new DataTrigger(typeof(Button));
            triggerNotLastItem.Binding=new Binding("IsLastItem");
            triggerNotLastItem.Value=false;
            triggerNotLastItem.Setters.Add(new Setter { Property=Button.TextProperty,Value="Next" });
            buttonNext.Triggers.Add(triggerNotLastItem);
            stackNext.Children.Add(buttonNext);
            gridNavigation.Children.Add(stackNext,2,0);
            RootView.Children.Add(gridNavigation);
            //Save/Delete for a single sheet
            Grid gridSheetOnly=new Grid();
            gridSheetOnly.ColumnSpacing=8;
            gridSheetOnly.SetBinding(VisualElement.IsVisibleProperty,"IsSheetOnly");
            gridSheetOnly.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
            StackLayout stackSaveDelete=new StackLayout();
            stackSaveDelete.Orientation=StackOrientation.Horizontal;
            stackSaveDelete.HorizontalOptions=LayoutOptions.FillAndExpand;
            Button buttonDelete=new Button();
            buttonDelete.Text="Delete";
            buttonDelete.HorizontalOptions=LayoutOptions.EndAndExpand;
            buttonDelete.SetBinding(Button.CommandProperty,"DeleteSheetCommand");
            buttonDelete.SetBinding(Button.CommandParameterProperty,"ItemCur");
            stackSaveDelete.Children.Add(buttonDelete);
            Button buttonSave=new Button();
            buttonSave.Text="Save";
            buttonSave.HorizontalOptions=LayoutOptions.StartAndExpand;
            buttonSave.SetBinding(Button.CommandProperty,"SaveSheetCommand");
            buttonSave.SetBinding(Button.CommandParameterProperty,"ItemCur");
            stackSaveDelete.Children.Add(buttonSave);
            gridSheetOnly.Children.Add(stackSaveDelete);
            RootView.Children.Add(gridSheetOnly);
            contentView.Content=RootView;
            SetValue(PageBase.BodyProperty,contentView);
        }

        private Binding GetActionTypeBinding(string actionType)
        {
            // The converter compares ItemCur.ActionType with the name passed in, such as "Sheet".
            return new Binding("ItemCur.ActionType",converter:(IValueConverter)GetStaticResource("EnumIsEqualConverter"),converterParameter:actionType);
        }

        private object GetStaticResource(string key)
        {
            // Looks in the page resources first, then in the application resources.
            if(Resources.TryGetValue(key,out object value)) {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private ImageSource GetSvgImageSource(string resourcePath)
        {
            return (ImageSource)new SvgResourceExtension { Source=resourcePath }.ProvideValue(null);
        }
    }
}
