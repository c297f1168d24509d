/*
 * Builds the sheet page in code; bindings show the section matching ItemCur.ActionType, with
 * previous and next navigation below.
 */
using FFImageLoading.Forms;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient {

	public partial class SheetPage : PageBase {

		#region Fields
		private SheetPage _sheetPage;
		private StackLayout RootView;
		private ODScrollView ScrollViewMain;
		private CachedImage Photo;
		/// <summary>
		/// The next button binds its width to this button's width, so both match.
		/// </summary>
		private Button _previousButton;
		#endregion

		#region Methods

		private void InitializeComponent() {
			_sheetPage = this;
			Resources = new ResourceDictionary();
			Resources.MergedDictionaries.Add(new PritaViaResourceDictionary());
			//DataTemplates for showing all the different SheetFields on the StandAlone sheet.
			ResourceDictionary templateDict = new ResourceDictionary();
			DataTemplate medInputGroupTemplate = new DataTemplate(new MedInputGroupTemplateLoader { root = this }.LoadDataTemplate);
			templateDict.Add("medInputGroupTemplate", medInputGroupTemplate);
			DataTemplate radioGroupTemplate = new DataTemplate(new RadioGroupTemplateLoader { root = this }.LoadDataTemplate);
			templateDict.Add("radioGroupTemplate", radioGroupTemplate);
			DataTemplate textBoxTemplate = new DataTemplate(new TextBoxTemplateLoader { root = this }.LoadDataTemplate);
			templateDict.Add("textBoxTemplate", textBoxTemplate);
			DataTemplate textAreaTemplate = new DataTemplate(new TextAreaTemplateLoader { root = this }.LoadDataTemplate);
			templateDict.Add("textAreaTemplate", textAreaTemplate);
			DataTemplate checkBoxTemplate = new DataTemplate(new CheckBoxTemplateLoader { root = this }.LoadDataTemplate);
			templateDict.Add("checkBoxTemplate", checkBoxTemplate);
			DataTemplate comboBoxTemplate = new DataTemplate(new ComboBoxTemplateLoader { root = this }.LoadDataTemplate);
			templateDict.Add("comboBoxTemplate", comboBoxTemplate);
			DataTemplate signatureTemplate = new DataTemplate(new SignatureTemplateLoader { root = this }.LoadDataTemplate);
			templateDict.Add("signatureTemplate", signatureTemplate);
			DataTemplate checkBoxGroupTemplate = new DataTemplate(new CheckBoxGroupTemplateLoader { root = this }.LoadDataTemplate);
			templateDict.Add("checkBoxGroupTemplate", checkBoxGroupTemplate);
			var selector = new SheetFieldDataTemplateSelector {
				CheckBoxTemplate = checkBoxTemplate,
				ComboBoxTemplate = comboBoxTemplate,
				RadioButtonGroupTemplate = radioGroupTemplate,
				SignatureBoxTemplate = signatureTemplate,
				TextAreaTemplate = textAreaTemplate,
				TextBoxTemplate = textBoxTemplate,
				MedInputGroupTemplate = medInputGroupTemplate,
				CheckBoxGroupTemplate = checkBoxGroupTemplate
			};
			templateDict.Add("sheetFieldDataTemplateSelector", selector);
			Resources.MergedDictionaries.Add(templateDict);
			SetBinding(TitleProperty, new Binding("ItemCur.Title"));
			RootView = new StackLayout();
			//Each SheetField is shown in a list that is scrollable and allows the user to interact with the Sheet.
			StackLayout sheetFieldList = new StackLayout {
				Padding = new Thickness(0, 0, 8, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Margin = new OnPlatform<Thickness> {
					Android = new Thickness(0, 20, 0, 0),
					iOS = new Thickness(0, 20, 0, 0),
					WinPhone = new Thickness(0, 20, 20, 0)
				},
			};
			BindableLayout.SetItemTemplateSelector(sheetFieldList, selector);
			sheetFieldList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("ListSheetFieldBindables"));
			var standAloneSheetContainer = new StackLayout {
				Padding = 8,
				Children = { sheetFieldList }
			};
			standAloneSheetContainer.SetBinding(VisualElement.IsVisibleProperty, new Binding {
				Path = "ItemCur.ActionType",
				Converter = (IValueConverter)Resources["EnumIsEqualConverter"],
				ConverterParameter = "Sheet"
			});
			Photo = new CachedImage {
				HorizontalOptions = LayoutOptions.Center
			};
			Photo.SetBinding(CachedImage.SourceProperty, new Binding("PhotoSource"));
			Label descriptionLabel = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = (Color)Resources["colorLabelDark"],
			};
			descriptionLabel.SetBinding(Label.TextProperty, new Binding("ItemCur.Description", BindingMode.TwoWay));
			ODImageButton takePhotoButton = new ODImageButton {
				ButtonImageSource = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "PritaVia.Base.Resources.ic_add_photo_36pt.png" }).ProvideValue(null),
				ButtonBackgroundColor = (Color)Resources["colorDark1"],
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			takePhotoButton.SetValue(ODImageButton.ButtonCornerRadiusProperty, 4);
			takePhotoButton.SetBinding(ODImageButton.ButtonClickCommandProperty, new Binding("TakePhotoCommand"));
			takePhotoButton.Triggers.Add(new DataTrigger(typeof(ODImageButton)) {
				Binding = new Binding("IsPhotoValid"),
				Value = "true",
				Setters = {
					new Setter {
						Property = WidthRequestProperty,
						Value = -1d
					},
				}
			});
			takePhotoButton.Triggers.Add(new DataTrigger(typeof(ODImageButton)) {
				Binding = new Binding("IsPhotoValid"),
				Value = "false",
				Setters = {
					new Setter {
						Property = WidthRequestProperty,
						Value = new Binding("Width", source: Photo)
					},
				}
			});
			ODImageButton removePhotoButton = new ODImageButton {
				ButtonImageSource = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "PritaVia.Base.Resources.ic_close_white_36pt.png" }).ProvideValue(null),
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			removePhotoButton.SetValue(ODImageButton.ButtonCornerRadiusProperty, 4);
			removePhotoButton.SetValue(ODImageButton.ButtonBackgroundColorProperty, Color.Red);
			removePhotoButton.SetBinding(ODImageButton.ButtonClickCommandProperty, new Binding("RemovePhotoCommand"));
			removePhotoButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPhotoValid"));
			StackLayout photoButtonLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Children = {
					takePhotoButton,
					removePhotoButton
				}
			};
			photoButtonLayout.SetBinding(WidthRequestProperty, new Binding("Width", source: Photo));
			StackLayout imageCaptureLayout = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Children = {
					descriptionLabel,
					photoButtonLayout,
					Photo
				}
			};
			StackLayout imageCaptureContainer = new StackLayout {
				Children = { imageCaptureLayout }
			};
			imageCaptureContainer.SetBinding(VisualElement.IsVisibleProperty, new Binding {
				Path = "ItemCur.ActionType",
				Converter = (IValueConverter)Resources["EnumIsEqualConverter"],
				ConverterParameter = "ImageCapture"
			});
			ScrollViewMain = new ODScrollView {
				Content = new StackLayout {
					Children = {
						standAloneSheetContainer,
						imageCaptureContainer
					}
				}
			};
			//The Treatment and Payment Plan containers must live outside the scrollviewer.
			TreatmentPlanView treatmentPlanView = new TreatmentPlanView {
				WidthRequest = 1000
			};
			treatmentPlanView.SetBinding(HeightRequestProperty, new Binding("Height", source: RootView));
			var treatmentPlanContainer = new StackLayout {
				Children = { treatmentPlanView }
			};
			treatmentPlanContainer.SetBinding(VisualElement.IsVisibleProperty, new Binding {
				Path = "ItemCur.ActionType",
				Converter = (IValueConverter)Resources["EnumIsEqualConverter"],
				ConverterParameter = "TreatmentPlan"
			});
			PaymentPlanView paymentPlanView = new PaymentPlanView {
				WidthRequest = 1000
			};
			paymentPlanView.SetBinding(HeightRequestProperty, new Binding("Height", source: RootView));
			var paymentPlanContainer = new StackLayout {
				Children = { paymentPlanView }
			};
			paymentPlanContainer.SetBinding(VisualElement.IsVisibleProperty, new Binding {
				Path = "ItemCur.ActionType",
				Converter = (IValueConverter)Resources["EnumIsEqualConverter"],
				ConverterParameter = "PaymentPlan"
			});
			_previousButton = new Button {
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Text = "Previous",
			};
			_previousButton.SetBinding(Button.CommandProperty, new Binding("PreviousCommand"));
			_previousButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFirstItem", converter: (IValueConverter)Resources["InverseBoolConverter"]));
			StackLayout previousLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Children = { _previousButton }
			};
			Grid.SetRow(previousLayout, 0);
			Grid.SetColumn(previousLayout, 0);
			Label progressLabel = new Label {
				TextColor = (Color)Resources["colorLabelDark"],
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
			};
			progressLabel.SetBinding(Label.TextProperty, new Binding("ProgressText", BindingMode.TwoWay));
			Grid.SetRow(progressLabel, 0);
			Grid.SetColumn(progressLabel, 1);
			Button nextButton = new Button {
				HorizontalOptions = LayoutOptions.Start,
			};
			nextButton.SetBinding(Button.CommandProperty, new Binding("NextCommand"));
			nextButton.SetBinding(WidthRequestProperty, new Binding("Width", source: _previousButton));
			nextButton.Triggers.Add(new DataTrigger(typeof(Button)) {
				Binding = new Binding("IsLastItem"),
				Value = "true",
				Setters = {
					new Setter {
						Property = Button.TextProperty,
						Value = "Finish"
					},
				}
			});
			nextButton.Triggers.Add(new DataTrigger(typeof(Button)) {
				Binding = new Binding("IsLastItem"),
				Value = "false",
				Setters = {
					new Setter {
						Property = Button.TextProperty,
						Value = "Next"
					},
				}
			});
			StackLayout nextLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Children = { nextButton }
			};
			Grid.SetRow(nextLayout, 0);
			Grid.SetColumn(nextLayout, 2);
			Grid navigationGrid = new Grid {
				ColumnSpacing = 8,
				ColumnDefinitions = new ColumnDefinitionCollection {
					new ColumnDefinition {
						Width = GridLength.Star,
					},
					new ColumnDefinition {
						Width = GridLength.Auto,
					},
					new ColumnDefinition {
						Width = GridLength.Star
					}
				},
				RowDefinitions = {
					new RowDefinition {
						Height = GridLength.Auto,
					},
				},
			};
			navigationGrid.Children.Add(previousLayout);
			navigationGrid.Children.Add(progressLabel);
			navigationGrid.Children.Add(nextLayout);
			RootView.Children.Add(ScrollViewMain);
			RootView.Children.Add(treatmentPlanContainer);
			RootView.Children.Add(paymentPlanContainer);
			RootView.Children.Add(new BoxView { HeightRequest = 1, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = (Color)Resources["colorSeparator"] });
			RootView.Children.Add(navigationGrid);
			ContentView bodyView = new ContentView {
				ControlTemplate = (ControlTemplate)Resources["StandAlonePageTemplate"],
				Content = RootView
			};
			SetValue(BodyProperty, bodyView);
		}
		#endregion
	}
}
