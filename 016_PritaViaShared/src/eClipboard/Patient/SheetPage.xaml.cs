/*
 * Builds the sheet page's view tree in code, choosing a data template for each sheet field and
 * showing the sheet, photo, treatment-plan or payment-plan section that matches
 * ItemCur.ActionType, above previous/next navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using PritaVia.Base;
using PritaVia.Shared.Controls;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SheetPage : PageBase
	{
		private void InitializeComponent()
		{
			_sheetPage = this;
			RootView = new StackLayout();
			ScrollViewMain = new ODScrollView();
			Photo = new CachedImage();
			_previousButton = new Button();
			INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			RegisterElementName(nameScope, "_sheetPage", this);
			RegisterElementName(nameScope, "RootView", RootView);
			RegisterElementName(nameScope, "ScrollViewMain", ScrollViewMain);
			RegisterElementName(nameScope, "Photo", Photo);
			RegisterElementName(nameScope, "_previousButton", _previousButton);

			ResourceDictionary mainResource = new ResourceDictionary();
			mainResource.MergedDictionaries.Add(new PritaViaResourceDictionary());
			ResourceDictionary templateResource = new ResourceDictionary();

			MedInputGroupTemplateLoader medInputGroupLoader = new MedInputGroupTemplateLoader();
			medInputGroupLoader.root = this;
			DataTemplate medInputGroupTemplate = new DataTemplate(medInputGroupLoader.LoadDataTemplate);
			medInputGroupLoader.parentValues = new object[] { medInputGroupTemplate, templateResource, mainResource, this };
			templateResource.Add("medInputGroupTemplate", medInputGroupTemplate);

			RadioGroupTemplateLoader radioGroupLoader = new RadioGroupTemplateLoader();
			radioGroupLoader.root = this;
			DataTemplate radioGroupTemplate = new DataTemplate(radioGroupLoader.LoadDataTemplate);
			radioGroupLoader.parentValues = new object[] { radioGroupTemplate, templateResource, mainResource, this };
			templateResource.Add("radioGroupTemplate", radioGroupTemplate);

			TextBoxTemplateLoader textBoxLoader = new TextBoxTemplateLoader();
			textBoxLoader.root = this;
			DataTemplate textBoxTemplate = new DataTemplate(textBoxLoader.LoadDataTemplate);
			textBoxLoader.parentValues = new object[] { textBoxTemplate, templateResource, mainResource, this };
			templateResource.Add("textBoxTemplate", textBoxTemplate);

			TextAreaTemplateLoader textAreaLoader = new TextAreaTemplateLoader();
			textAreaLoader.root = this;
			DataTemplate textAreaTemplate = new DataTemplate(textAreaLoader.LoadDataTemplate);
			textAreaLoader.parentValues = new object[] { textAreaTemplate, templateResource, mainResource, this };
			templateResource.Add("textAreaTemplate", textAreaTemplate);

			CheckBoxTemplateLoader checkBoxLoader = new CheckBoxTemplateLoader();
			checkBoxLoader.root = this;
			DataTemplate checkBoxTemplate = new DataTemplate(checkBoxLoader.LoadDataTemplate);
			checkBoxLoader.parentValues = new object[] { checkBoxTemplate, templateResource, mainResource, this };
			templateResource.Add("checkBoxTemplate", checkBoxTemplate);

			ComboBoxTemplateLoader comboBoxLoader = new ComboBoxTemplateLoader();
			comboBoxLoader.root = this;
			DataTemplate comboBoxTemplate = new DataTemplate(comboBoxLoader.LoadDataTemplate);
			comboBoxLoader.parentValues = new object[] { comboBoxTemplate, templateResource, mainResource, this };
			templateResource.Add("comboBoxTemplate", comboBoxTemplate);

			SignatureTemplateLoader signatureLoader = new SignatureTemplateLoader();
			signatureLoader.root = this;
			DataTemplate signatureTemplate = new DataTemplate(signatureLoader.LoadDataTemplate);
			signatureLoader.parentValues = new object[] { signatureTemplate, templateResource, mainResource, this };
			templateResource.Add("signatureTemplate", signatureTemplate);

			CheckBoxGroupTemplateLoader checkBoxGroupLoader = new CheckBoxGroupTemplateLoader();
			checkBoxGroupLoader.root = this;
			DataTemplate checkBoxGroupTemplate = new DataTemplate(checkBoxGroupLoader.LoadDataTemplate);
			checkBoxGroupLoader.parentValues = new object[] { checkBoxGroupTemplate, templateResource, mainResource, this };
			templateResource.Add("checkBoxGroupTemplate", checkBoxGroupTemplate);

			SheetFieldDataTemplateSelector sheetFieldDataTemplateSelector = new SheetFieldDataTemplateSelector();
			sheetFieldDataTemplateSelector.CheckBoxTemplate = checkBoxTemplate;
			sheetFieldDataTemplateSelector.ComboBoxTemplate = comboBoxTemplate;
			sheetFieldDataTemplateSelector.RadioButtonGroupTemplate = radioGroupTemplate;
			sheetFieldDataTemplateSelector.SignatureBoxTemplate = signatureTemplate;
			sheetFieldDataTemplateSelector.TextAreaTemplate = textAreaTemplate;
			sheetFieldDataTemplateSelector.TextBoxTemplate = textBoxTemplate;
			sheetFieldDataTemplateSelector.MedInputGroupTemplate = medInputGroupTemplate;
			sheetFieldDataTemplateSelector.CheckBoxGroupTemplate = checkBoxGroupTemplate;
			templateResource.Add("sheetFieldDataTemplateSelector", sheetFieldDataTemplateSelector);
			mainResource.MergedDictionaries.Add(templateResource);

			SetBinding(TitleProperty, new Binding("ItemCur.Title"));
			Resources = mainResource;

			ContentView StandAlonePageTemplate = new ContentView();
			StandAlonePageTemplate.ControlTemplate = (ControlTemplate)FindResource("StandAlonePageTemplate");

			StackLayout scrollContent = new StackLayout();

			StackLayout sheetStack = new StackLayout();
			sheetStack.Padding = new Thickness(8);
			sheetStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ItemCur.ActionType", converter: (IValueConverter)FindResource("EnumIsEqualConverter"), converterParameter: "Sheet"));
			StackLayout sheetFieldsStack = new StackLayout();
			sheetFieldsStack.Padding = new Thickness(0, 0, 8, 0);
			sheetFieldsStack.SetValue(BindableLayout.ItemTemplateSelectorProperty, sheetFieldDataTemplateSelector);
			sheetFieldsStack.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ListSheetFieldBindables"));
			sheetFieldsStack.HorizontalOptions = LayoutOptions.FillAndExpand;
			OnPlatform<Thickness> sheetFieldsMargin = new OnPlatform<Thickness>();
			sheetFieldsMargin.Android = new Thickness(0, 20, 0, 0);
			sheetFieldsMargin.iOS = new Thickness(0, 20, 0, 0);
			sheetFieldsMargin.WinPhone = new Thickness(0, 20, 20, 0);
			sheetFieldsStack.Margin = sheetFieldsMargin;
			sheetStack.Children.Add(sheetFieldsStack);
			scrollContent.Children.Add(sheetStack);

			StackLayout imageCaptureStack = new StackLayout();
			imageCaptureStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ItemCur.ActionType", converter: (IValueConverter)FindResource("EnumIsEqualConverter"), converterParameter: "ImageCapture"));
			StackLayout imageCaptureContent = new StackLayout();
			imageCaptureContent.HorizontalOptions = LayoutOptions.FillAndExpand;
			Label labelDescription = new Label();
			labelDescription.HorizontalTextAlignment = TextAlignment.Center;
			labelDescription.SetBinding(Label.TextProperty, new Binding("ItemCur.Description", mode: BindingMode.TwoWay));
			labelDescription.TextColor = (Color)FindResource("colorLabelDark");
			labelDescription.VerticalTextAlignment = TextAlignment.Center;
			imageCaptureContent.Children.Add(labelDescription);

			StackLayout photoButtons = new StackLayout();
			photoButtons.Orientation = StackOrientation.Horizontal;
			photoButtons.HorizontalOptions = LayoutOptions.CenterAndExpand;
			photoButtons.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: Photo));

			ODImageButton ButtonTakePhoto = new ODImageButton();
			ButtonTakePhoto.ButtonImageSource = GetImageResource("PritaVia.Base.Resources.ic_add_photo_36pt.png");
			ButtonTakePhoto.ButtonBackgroundColor = (Color)FindResource("colorDark1");
			ButtonTakePhoto.HorizontalOptions = LayoutOptions.FillAndExpand;
			ButtonTakePhoto.SetValue(ODImageButton.ButtonCornerRadiusProperty, 4);
			ButtonTakePhoto.SetBinding(ODImageButton.ButtonClickCommandProperty, new Binding("TakePhotoCommand"));
			DataTrigger ShowIsPhotoValid = new DataTrigger(typeof(ODImageButton));
			ShowIsPhotoValid.Binding = new Binding("IsPhotoValid");
			ShowIsPhotoValid.Value = "true";
			ShowIsPhotoValid.Setters.Add(new Setter
			{
				Property = VisualElement.WidthRequestProperty,
				Value = -1d
			});
			ButtonTakePhoto.Triggers.Add(ShowIsPhotoValid);
			DataTrigger ShowIsNoPhotoValid = new DataTrigger(typeof(ODImageButton));
			ShowIsNoPhotoValid.Binding = new Binding("IsPhotoValid");
			ShowIsNoPhotoValid.Value = "false";
			ShowIsNoPhotoValid.Setters.Add(new Setter
			{
				Property = VisualElement.WidthRequestProperty,
				Value = new Binding("Width", source: Photo)
			});
			ButtonTakePhoto.Triggers.Add(ShowIsNoPhotoValid);
			photoButtons.Children.Add(ButtonTakePhoto);

			ODImageButton ButtonDeletePhoto = new ODImageButton();
			ButtonDeletePhoto.ButtonImageSource = GetImageResource("PritaVia.Base.Resources.ic_close_white_36pt.png");
			ButtonDeletePhoto.HorizontalOptions = LayoutOptions.FillAndExpand;
			ButtonDeletePhoto.SetValue(ODImageButton.ButtonCornerRadiusProperty, 4);
			ButtonDeletePhoto.SetValue(ODImageButton.ButtonBackgroundColorProperty, Color.Red);
			ButtonDeletePhoto.SetBinding(ODImageButton.ButtonClickCommandProperty, new Binding("RemovePhotoCommand"));
			ButtonDeletePhoto.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPhotoValid"));
			photoButtons.Children.Add(ButtonDeletePhoto);
			imageCaptureContent.Children.Add(photoButtons);

			Photo.SetBinding(CachedImage.SourceProperty, new Binding("PhotoSource"));
			Photo.HorizontalOptions = LayoutOptions.Center;
			imageCaptureContent.Children.Add(Photo);
			imageCaptureStack.Children.Add(imageCaptureContent);
			scrollContent.Children.Add(imageCaptureStack);
			ScrollViewMain.Content = scrollContent;
			RootView.Children.Add(ScrollViewMain);

			StackLayout treatmentPlanStack = new StackLayout();
			treatmentPlanStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ItemCur.ActionType", converter: (IValueConverter)FindResource("EnumIsEqualConverter"), converterParameter: "TreatmentPlan"));
			TreatmentPlanView treatmentPlanView = new TreatmentPlanView();
			treatmentPlanView.WidthRequest = 1000;
			treatmentPlanView.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: RootView));
			treatmentPlanStack.Children.Add(treatmentPlanView);
			RootView.Children.Add(treatmentPlanStack);

			StackLayout paymentPlanStack = new StackLayout();
			paymentPlanStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("ItemCur.ActionType", converter: (IValueConverter)FindResource("EnumIsEqualConverter"), converterParameter: "PaymentPlan"));
			PaymentPlanView paymentPlanView = new PaymentPlanView();
			paymentPlanView.WidthRequest = 1000;
			paymentPlanView.SetBinding(VisualElement.HeightRequestProperty, new Binding("Height", source: RootView));
			paymentPlanStack.Children.Add(paymentPlanView);
			RootView.Children.Add(paymentPlanStack);

			BoxView SeparatorDynamicViews = new BoxView();
			SeparatorDynamicViews.BackgroundColor = (Color)FindResource("colorSeparator");
			SeparatorDynamicViews.HeightRequest = 1;
			SeparatorDynamicViews.HorizontalOptions = LayoutOptions.FillAndExpand;
			RootView.Children.Add(SeparatorDynamicViews);

			Grid PreviousAndNextButtons = new Grid();
			PreviousAndNextButtons.ColumnSpacing = 8;
			PreviousAndNextButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
			PreviousAndNextButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
			PreviousAndNextButtons.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
			PreviousAndNextButtons.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });

			StackLayout PreviousAndProgressBarView = new StackLayout();
			PreviousAndProgressBarView.SetValue(Grid.RowProperty, 0);
			PreviousAndProgressBarView.SetValue(Grid.ColumnProperty, 0);
			PreviousAndProgressBarView.Orientation = StackOrientation.Horizontal;
			_previousButton.SetBinding(Button.CommandProperty, new Binding("PreviousCommand"));
			_previousButton.HorizontalOptions = LayoutOptions.EndAndExpand;
			_previousButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFirstItem", converter: (IValueConverter)FindResource("InverseBoolConverter")));
			_previousButton.Text = "Previous";

			PreviousAndProgressBarView.Children.Add(_previousButton);

			PreviousAndNextButtons.Children.Add(PreviousAndProgressBarView);

			Label ItemUpdateProgressText = new Label();
			ItemUpdateProgressText.SetValue(Grid.RowProperty, 0);
			ItemUpdateProgressText.SetValue(Grid.ColumnProperty, 1);
			ItemUpdateProgressText.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString(nameof(TextAlignment.Center)));
			ItemUpdateProgressText.SetBinding(Label.TextProperty, new Binding("ProgressText", mode: BindingMode.TwoWay));
			ItemUpdateProgressText.TextColor = (Color)FindResource("colorLabelDark");
			ItemUpdateProgressText.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString(nameof(TextAlignment.Center)));
			PreviousAndNextButtons.Children.Add(ItemUpdateProgressText);
			StackLayout NextButtonAndFinishButtonView = new StackLayout();
			NextButtonAndFinishButtonView.SetValue(Grid.RowProperty, 0);
			NextButtonAndFinishButtonView.SetValue(Grid.ColumnProperty, 2);
			NextButtonAndFinishButtonView.Orientation = StackOrientation.Horizontal;
			Button ButtonNextSheetFields = new Button();
			ButtonNextSheetFields.SetBinding(Button.CommandProperty, new Binding("NextCommand"));

			ButtonNextSheetFields.HorizontalOptions = LayoutOptions.Start;
			ButtonNextSheetFields.SetBinding(VisualElement.WidthRequestProperty, new Binding("Width", source: _previousButton));
			DataTrigger ShowFinishButton = new DataTrigger(typeof(Button));
			ShowFinishButton.Binding = new Binding("IsLastItem");
			ShowFinishButton.Value = "true";
			ShowFinishButton.Setters.Add(new Setter()
			{
				Property = Button.TextProperty,
				Value = "Finish"
			});
			ButtonNextSheetFields.Triggers.Add(ShowFinishButton);

			DataTrigger ShowNextButton = new DataTrigger(typeof(Button));
			ShowNextButton.Binding = new Binding("IsLastItem");
			ShowNextButton.Value = "false";
			ShowNextButton.Setters.Add(new Setter()
			{
				Property = Button.TextProperty,
				Value = "Next"
			});
			ButtonNextSheetFields.Triggers.Add(ShowNextButton);

			NextButtonAndFinishButtonView.Children.Add(ButtonNextSheetFields);
			PreviousAndNextButtons.Children.Add(NextButtonAndFinishButtonView);

			RootView.Children.Add(PreviousAndNextButtons);
			StandAlonePageTemplate.Content = RootView;

			SetValue(BodyProperty, StandAlonePageTemplate);
		}

		private void RegisterElementName(INameScope nameScope, string name, Element element)
		{
			nameScope.RegisterName(name, element);
			// An existing StyleId is kept; only unset ones take the registered name.
			if(element.StyleId == null)
			{
				element.StyleId = name;
			}
		}

		private object FindResource(string key)
		{
			// Page resources are searched before application resources; null if neither has the
			// key.
			if(Resources != null && Resources.TryGetValue(key, out object value))
			{
				return value;
			}
			if(Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
			{
				return value;
			}
			return null;
		}

		private ImageSource GetImageResource(string source)
		{
			return (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = source }).ProvideValue(null);
		}
	}
}
