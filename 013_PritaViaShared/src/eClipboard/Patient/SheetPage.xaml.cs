/*
 * Builds the page's view tree in code, choosing a template for each sheet field through a
 * selector. It shows the sheet, image-capture, treatment-plan or payment-plan section according to
 * ItemCur.ActionType, and adds a footer whose buttons bind to the previous and next commands.
 */
using FFImageLoading.Forms;
using PritaVia.Base;
using PritaVia.Shared.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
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
			//Page resources: the shared dictionary plus the sheet field templates.
			ResourceDictionary resources=new ResourceDictionary();
			resources.MergedDictionaries.Add(new PritaViaResourceDictionary());
			ResourceDictionary templates=new ResourceDictionary();
			DataTemplate medInputGroupTemplate=new DataTemplate(LoadMedInputGroupTemplate);
			templates.Add("medInputGroupTemplate",medInputGroupTemplate);
			DataTemplate radioGroupTemplate=new DataTemplate(LoadRadioGroupTemplate);
			templates.Add("radioGroupTemplate",radioGroupTemplate);
			DataTemplate textBoxTemplate=new DataTemplate(LoadTextBoxTemplate);
			templates.Add("textBoxTemplate",textBoxTemplate);
			DataTemplate textAreaTemplate=new DataTemplate(LoadTextAreaTemplate);
			templates.Add("textAreaTemplate",textAreaTemplate);
			DataTemplate checkBoxTemplate=new DataTemplate(LoadCheckBoxTemplate);
			templates.Add("checkBoxTemplate",checkBoxTemplate);
			DataTemplate comboBoxTemplate=new DataTemplate(LoadComboBoxTemplate);
			templates.Add("comboBoxTemplate",comboBoxTemplate);
			DataTemplate signatureTemplate=new DataTemplate(LoadSignatureTemplate);
			templates.Add("signatureTemplate",signatureTemplate);
			DataTemplate checkBoxGroupTemplate=new DataTemplate(LoadCheckBoxGroupTemplate);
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
			Resources=resources;
			SetBinding(Page.TitleProperty,new Binding("ItemCur.Title"));
			IValueConverter enumIsEqualConverter=FindResource<IValueConverter>("EnumIsEqualConverter");
			IValueConverter inverseBoolConverter=FindResource<IValueConverter>("InverseBoolConverter");
			Color colorLabelDark=FindResource<Color>("colorLabelDark");
			//Named elements are created first so that bindings can reference them.
			RootView=new StackLayout();
			ScrollViewMain=new ODScrollView();
			Photo=new CachedImage();
			_previousButton=new Button();
			//Sheet fields
			StackLayout stackSheet=new StackLayout();
			stackSheet.Padding=new Thickness(8);
			stackSheet.SetBinding(VisualElement.IsVisibleProperty,new Binding("ItemCur.ActionType",converter:enumIsEqualConverter,converterParameter:"Sheet"));
			StackLayout stackSheetFields=new StackLayout();
			stackSheetFields.Padding=new Thickness(0,0,8,0);
			BindableLayout.SetItemTemplateSelector(stackSheetFields,sheetFieldDataTemplateSelector);
			stackSheetFields.SetBinding(BindableLayout.ItemsSourceProperty,new Binding("ListSheetFieldBindables"));
			stackSheetFields.HorizontalOptions=LayoutOptions.FillAndExpand;
			OnPlatform<Thickness> marginSheetFields=new OnPlatform<Thickness>();
			marginSheetFields.Android=new Thickness(0,20,0,0);
			marginSheetFields.iOS=new Thickness(0,20,0,0);
			marginSheetFields.WinPhone=new Thickness(0,20,20,0);
			stackSheetFields.Margin=marginSheetFields;
			stackSheet.Children.Add(stackSheetFields);
			//Image capture
			StackLayout stackImageCapture=new StackLayout();
			stackImageCapture.SetBinding(VisualElement.IsVisibleProperty,new Binding("ItemCur.ActionType",converter:enumIsEqualConverter,converterParameter:"ImageCapture"));
			StackLayout stackImageCaptureContent=new StackLayout();
			stackImageCaptureContent.HorizontalOptions=LayoutOptions.FillAndExpand;
			Label labelDescription=new Label();
			labelDescription.HorizontalTextAlignment=TextAlignment.Center;
			labelDescription.SetBinding(Label.TextProperty,new Binding("ItemCur.Description",BindingMode.TwoWay));
			labelDescription.TextColor=colorLabelDark;
			labelDescription.VerticalTextAlignment=TextAlignment.Center;
			stackImageCaptureContent.Children.Add(labelDescription);
			StackLayout stackPhotoButtons=new StackLayout();
			stackPhotoButtons.Orientation=StackOrientation.Horizontal;
			stackPhotoButtons.HorizontalOptions=LayoutOptions.CenterAndExpand;
			stackPhotoButtons.SetBinding(VisualElement.WidthRequestProperty,new Binding("Width",source:Photo));
			ODImageButton buttonTakePhoto=new ODImageButton();
			buttonTakePhoto.ButtonImageSource=GetImageResource("PritaVia.Base.Resources.ic_add_photo_36pt.png");
			buttonTakePhoto.ButtonBackgroundColor=FindResource<Color>("colorDark1");
			buttonTakePhoto.HorizontalOptions=LayoutOptions.FillAndExpand;
			buttonTakePhoto.SetValue(ODImageButton.ButtonCornerRadiusProperty,4);
			buttonTakePhoto.SetBinding(ODImageButton.ButtonClickCommandProperty,new Binding("TakePhotoCommand"));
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
			buttonRemovePhoto.ButtonImageSource=GetImageResource("PritaVia.Base.Resources.ic_close_white_36pt.png");
			buttonRemovePhoto.HorizontalOptions=LayoutOptions.FillAndExpand;
			buttonRemovePhoto.SetValue(ODImageButton.ButtonCornerRadiusProperty,4);
			buttonRemovePhoto.SetValue(ODImageButton.ButtonBackgroundColorProperty,Color.Red);
			buttonRemovePhoto.SetBinding(ODImageButton.ButtonClickCommandProperty,new Binding("RemovePhotoCommand"));
			buttonRemovePhoto.SetBinding(VisualElement.IsVisibleProperty,new Binding("IsPhotoValid"));
			stackPhotoButtons.Children.Add(buttonRemovePhoto);
			stackImageCaptureContent.Children.Add(stackPhotoButtons);
			Photo.SetBinding(CachedImage.SourceProperty,new Binding("PhotoSource"));
			Photo.HorizontalOptions=LayoutOptions.Center;
			stackImageCaptureContent.Children.Add(Photo);
			stackImageCapture.Children.Add(stackImageCaptureContent);
			StackLayout stackScrollContent=new StackLayout();
			stackScrollContent.Children.Add(stackSheet);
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
			boxSeparator.BackgroundColor=FindResource<Color>("colorSeparator");
			boxSeparator.HeightRequest=1;
			boxSeparator.HorizontalOptions=LayoutOptions.FillAndExpand;
			RootView.Children.Add(boxSeparator);
			//Navigation footer
			Grid gridFooter=new Grid();
			gridFooter.ColumnSpacing=8;
			gridFooter.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
			gridFooter.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Auto });
			gridFooter.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(1,GridUnitType.Star) });
			gridFooter.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
			StackLayout stackPrevious=new StackLayout();
			Grid.SetRow(stackPrevious,0);
			Grid.SetColumn(stackPrevious,0);
			stackPrevious.Orientation=StackOrientation.Horizontal;
			_previousButton.SetBinding(Button.CommandProperty,new Binding("PreviousCommand"));
			_previousButton.HorizontalOptions=LayoutOptions.EndAndExpand;
			_previousButton.SetBinding(VisualElement.IsVisibleProperty,new Binding("IsFirstItem",converter:inverseBoolConverter));
			_previousButton.Text="Previous";
			stackPrevious.Children.Add(_previousButton);
			gridFooter.Children.Add(stackPrevious);
			Label labelProgress=new Label();
			Grid.SetRow(labelProgress,0);
			Grid.SetColumn(labelProgress,1);
			labelProgress.HorizontalTextAlignment=TextAlignment.Center;
			labelProgress.SetBinding(Label.TextProperty,new Binding("ProgressText",BindingMode.TwoWay));
			labelProgress.TextColor=colorLabelDark;
			labelProgress.VerticalTextAlignment=TextAlignment.Center;
			gridFooter.Children.Add(labelProgress);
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
			triggerLastItem.Value=true;
			triggerLastItem.Setters.Add(new Setter { Property=Button.TextProperty,Value="Finish" });
			buttonNext.Triggers.Add(triggerLastItem);
			DataTrigger triggerNotLastItem=new DataTrigger(typeof(Button));
			triggerNotLastItem.Binding=new Binding("IsLastItem");
			triggerNotLastItem.Value=false;
			triggerNotLastItem.Setters.Add(new Setter { Property=Button.TextProperty,Value="Next" });
			buttonNext.Triggers.Add(triggerNotLastItem);
			stackNext.Children.Add(buttonNext);
			gridFooter.Children.Add(stackNext);
			RootView.Children.Add(gridFooter);
			ContentView contentView=new ContentView();
			contentView.ControlTemplate=FindResource<ControlTemplate>("StandAlonePageTemplate");
			contentView.Content=RootView;
			Content=contentView;
		}

		///<summary>Looks up a resource in this page's resources, then in the application's resources.</summary>
		private T FindResource<T>(string key)
		{
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return (T)value;
			}
			if(Application.Current!=null && Application.Current.Resources.TryGetValue(key,out value)) {
				return (T)value;
			}
			// When neither dictionary has the key, callers get null or the type's default value,
			// not an exception.
			return default(T);
		}

		private ImageSource GetImageResource(string source)
		{
			ImageResourceExtension imageResourceExtension=new ImageResourceExtension();
			imageResourceExtension.Source=source;
			return (ImageSource)((IMarkupExtension)imageResourceExtension).ProvideValue(null);
		}
	}
}
