/*
 * Builds the patient sheet page's whole visual tree when the page is constructed. It registers one
 * data template per sheet field kind, plus a selector that picks among them, and merges these with
 * the shared PritaViaResourceDictionary. It then stacks four sections whose visibility is bound to
 * ItemCur.ActionType (sheet fields, image capture, treatment plan and payment plan), a separator,
 * and a previous/next navigation grid. Every binding resolves against the page's binding context,
 * which is never set here. Resources must be assigned before any FindStaticResource call. Key
 * elements are registered by name, and the tree is wrapped in the StandAlonePageTemplate control
 * template.
 */
using FFImageLoading.Forms;
using PritaVia.Base;
using PritaVia.Base.Utilities;
using PritaVia.Shared.Controls;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.Resx;
using WeldaNex.SheetHelpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SheetPage : PageBase
	{
		/// <summary>
		/// Points back at this page; it is set near the end of InitializeComponent and registered
		/// under this name in the page's name scope.
		/// </summary>
		private SheetPage _sheetPage;
		/// <summary>
		/// Root of the page content; it holds the scroll area, the two plan sections, the separator
		/// and the navigation grid.
		/// </summary>
		private StackLayout RootView;
		private ODScrollView ScrollViewMain;
		private CachedImage Photo;
		private Button _previousButton;

		/// <summary>
		/// Builds and attaches all content, so it must run before the page is shown; the shared
		/// resources must be in place before any of the lookups below.
		/// </summary>
		private void InitializeComponent ()
		{
			//Templates used to draw each sheet field.
			ResourceDictionary sheetFieldResources = new ResourceDictionary ();
			// Each template creates its view from a loader method each time the template is
			// applied; the same template instance is stored under a key and also handed to the
			// selector.
			DataTemplate medInputGroupTemplate = new DataTemplate (LoadMedInputGroupTemplate);
			sheetFieldResources.Add ("medInputGroupTemplate", medInputGroupTemplate);
			DataTemplate radioGroupTemplate = new DataTemplate (LoadRadioGroupTemplate);
			sheetFieldResources.Add ("radioGroupTemplate", radioGroupTemplate);
			DataTemplate textBoxTemplate = new DataTemplate (LoadTextBoxTemplate);
			sheetFieldResources.Add ("textBoxTemplate", textBoxTemplate);
			DataTemplate textAreaTemplate = new DataTemplate (LoadTextAreaTemplate);
			sheetFieldResources.Add ("textAreaTemplate", textAreaTemplate);
			DataTemplate checkBoxTemplate = new DataTemplate (LoadCheckBoxTemplate);
			sheetFieldResources.Add ("checkBoxTemplate", checkBoxTemplate);
			DataTemplate comboBoxTemplate = new DataTemplate (LoadComboBoxTemplate);
			sheetFieldResources.Add ("comboBoxTemplate", comboBoxTemplate);
			DataTemplate signatureTemplate = new DataTemplate (LoadSignatureTemplate);
			sheetFieldResources.Add ("signatureTemplate", signatureTemplate);
			DataTemplate checkBoxGroupTemplate = new DataTemplate (LoadCheckBoxGroupTemplate);
			sheetFieldResources.Add ("checkBoxGroupTemplate", checkBoxGroupTemplate);
			// Chooses one of the eight templates above for each item that BindableLayout renders
			// from ListSheetFieldBindables.
			SheetFieldDataTemplateSelector sheetFieldDataTemplateSelector = new SheetFieldDataTemplateSelector {
				CheckBoxTemplate = checkBoxTemplate,
				ComboBoxTemplate = comboBoxTemplate,
				RadioButtonGroupTemplate = radioGroupTemplate,
				SignatureBoxTemplate = signatureTemplate,
				TextAreaTemplate = textAreaTemplate,
				TextBoxTemplate = textBoxTemplate,
				MedInputGroupTemplate = medInputGroupTemplate,
				CheckBoxGroupTemplate = checkBoxGroupTemplate
			};
			sheetFieldResources.Add ("sheetFieldDataTemplateSelector", sheetFieldDataTemplateSelector);
			ResourceDictionary pageResources = new ResourceDictionary ();
			pageResources.MergedDictionaries.Add (new PritaViaResourceDictionary ());
			pageResources.MergedDictionaries.Add (sheetFieldResources);
			// Must come before FindStaticResource below. EnumIsEqualConverter and the color keys
			// are expected to come from the merged PritaViaResourceDictionary.
			Resources = pageResources;
			// The page title follows ItemCur.Title, so it changes whenever the current item
			// changes.
			SetBinding (Page.TitleProperty, "ItemCur.Title");
			// A missing key here returns default(T) instead of throwing, so an absent converter or
			// color surfaces only as wrong visibility or a default color.
			IValueConverter enumIsEqualConverter = FindStaticResource<IValueConverter> ("EnumIsEqualConverter");
			Color colorLabelDark = FindStaticResource<Color> ("colorLabelDark");
			RootView = new StackLayout ();
			//Sheet fields
			StackLayout sheetStack = new StackLayout {
				Padding = new Thickness (8)
			};
			// Each section compares ItemCur.ActionType to its own parameter: "Sheet",
			// "ImageCapture", "TreatmentPlan" or "PaymentPlan".
			sheetStack.SetBinding (VisualElement.IsVisibleProperty, new Binding ("ItemCur.ActionType", converter: enumIsEqualConverter, converterParameter: "Sheet"));
			StackLayout sheetFieldsStack = new StackLayout {
				Padding = new Thickness (0, 0, 8, 0),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			// BindableLayout adds one child per item in ListSheetFieldBindables, using the
			// selector to choose each child's template, and rebuilds the children when the bound
			// collection changes.
			BindableLayout.SetItemTemplateSelector (sheetFieldsStack, sheetFieldDataTemplateSelector);
			sheetFieldsStack.SetBinding (BindableLayout.ItemsSourceProperty, "ListSheetFieldBindables");
			// Every platform gets the same 20 top margin; WinPhone also gets 20 on the right.
			// Assigning the OnPlatform to Margin takes the value for the running platform.
			OnPlatform<Thickness> sheetFieldsMargin = new OnPlatform<Thickness> {
				Android = new Thickness (0, 20, 0, 0),
				iOS = new Thickness (0, 20, 0, 0),
				WinPhone = new Thickness (0, 20, 20, 0)
			};
			sheetFieldsStack.Margin = sheetFieldsMargin;
			sheetStack.Children.Add (sheetFieldsStack);
			//Image capture
			StackLayout imageCaptureStack = new StackLayout ();
			imageCaptureStack.SetBinding (VisualElement.IsVisibleProperty, new Binding ("ItemCur.ActionType", converter: enumIsEqualConverter, converterParameter: "ImageCapture"));
			StackLayout imageCaptureContent = new StackLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Label descriptionLabel = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = colorLabelDark,
				VerticalTextAlignment = TextAlignment.Center
			};
			// Shows the current item's description above the photo controls.
			descriptionLabel.SetBinding (Label.TextProperty, "ItemCur.Description", BindingMode.TwoWay);
			imageCaptureContent.Children.Add (descriptionLabel);
			Photo = new CachedImage {
				HorizontalOptions = LayoutOptions.Center
			};
			Photo.SetBinding (CachedImage.SourceProperty, "PhotoSource");
			StackLayout photoButtonsStack = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			// The button row takes the photo's rendered width, so the buttons line up with the
			// image below them.
			photoButtonsStack.SetBinding (VisualElement.WidthRequestProperty, new Binding ("Width", source: Photo));
			ODImageButton addPhotoButton = new ODImageButton {
				ButtonImageSource = LoadImageResource ("PritaVia.Base.Resources.ic_add_photo_36pt.png"),
				ButtonBackgroundColor = FindStaticResource<Color> ("colorDark1"),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			addPhotoButton.SetValue (ODImageButton.ButtonCornerRadiusProperty, 4);
			addPhotoButton.SetBinding (ODImageButton.ButtonClickCommandProperty, "TakePhotoCommand");
			// When IsPhotoValid is true, the add button drops its width request (-1) and shares
			// the row with the remove button.
			DataTrigger photoValidTrigger = new DataTrigger (typeof (ODImageButton)) {
				Binding = new Binding ("IsPhotoValid"),
				Value = "true"
			};
			photoValidTrigger.Setters.Add (new Setter { Property = VisualElement.WidthRequestProperty, Value = -1d });
			addPhotoButton.Triggers.Add (photoValidTrigger);
			DataTrigger photoInvalidTrigger = new DataTrigger (typeof (ODImageButton)) {
				Binding = new Binding ("IsPhotoValid"),
				Value = "false"
			};
			// When IsPhotoValid is false, the add button requests the photo's full width, since it
			// is alone in the row.
			photoInvalidTrigger.Setters.Add (new Setter { Property = VisualElement.WidthRequestProperty, Value = new Binding ("Width", source: Photo) });
			addPhotoButton.Triggers.Add (photoInvalidTrigger);
			photoButtonsStack.Children.Add (addPhotoButton);
			ODImageButton removePhotoButton = new ODImageButton {
				ButtonImageSource = LoadImageResource ("PritaVia.Base.Resources.ic_close_white_36pt.png"),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			removePhotoButton.SetValue (ODImageButton.ButtonCornerRadiusProperty, 4);
			removePhotoButton.SetValue (ODImageButton.ButtonBackgroundColorProperty, Color.Red);
			removePhotoButton.SetBinding (ODImageButton.ButtonClickCommandProperty, "RemovePhotoCommand");
			// The remove button appears only when a valid photo exists, which matches the add
			// button's narrower width in that state.
			removePhotoButton.SetBinding (VisualElement.IsVisibleProperty, "IsPhotoValid");
			photoButtonsStack.Children.Add (removePhotoButton);
			imageCaptureContent.Children.Add (photoButtonsStack);
			imageCaptureContent.Children.Add (Photo);
			imageCaptureStack.Children.Add (imageCaptureContent);
			// The sheet and image capture sections scroll together in ScrollViewMain. The
			// treatment and payment plan views sit outside it and expand into the space left in RootView.
			StackLayout scrollContent = new StackLayout ();
			scrollContent.Children.Add (sheetStack);
			scrollContent.Children.Add (imageCaptureStack);
			ScrollViewMain = new ODScrollView {
				Content = scrollContent
			};
			RootView.Children.Add (ScrollViewMain);
			//Treatment plan
			StackLayout treatmentPlanStack = new StackLayout ();
			treatmentPlanStack.SetBinding (VisualElement.IsVisibleProperty, new Binding ("ItemCur.ActionType", converter: enumIsEqualConverter, converterParameter: "TreatmentPlan"));
			// Only one of the four ActionType sections is visible at a time, so the two plan views
			// do not compete for the expanded space.
			TreatmentPlanView treatmentPlanView = new TreatmentPlanView {
				WidthRequest = 1000
			};
			// The plan views expand into the space above the separator and navigation, so they
			// fill the page instead of collapsing inside the StackLayout. The WidthRequest of 1000
			// asks for more width than most screens provide.
			treatmentPlanStack.VerticalOptions = LayoutOptions.FillAndExpand;
			treatmentPlanView.VerticalOptions = LayoutOptions.FillAndExpand;
			treatmentPlanStack.Children.Add (treatmentPlanView);
			RootView.Children.Add (treatmentPlanStack);
			//Payment plan
			StackLayout paymentPlanStack = new StackLayout ();
			paymentPlanStack.SetBinding (VisualElement.IsVisibleProperty, new Binding ("ItemCur.ActionType", converter: enumIsEqualConverter, converterParameter: "PaymentPlan"));
			PaymentPlanView paymentPlanView = new PaymentPlanView {
				WidthRequest = 1000
			};
			paymentPlanStack.VerticalOptions = LayoutOptions.FillAndExpand;
			paymentPlanView.VerticalOptions = LayoutOptions.FillAndExpand;
			paymentPlanStack.Children.Add (paymentPlanView);
			RootView.Children.Add (paymentPlanStack);
			// A one-unit line separates the content above from the navigation row.
			BoxView separator = new BoxView {
				BackgroundColor = FindStaticResource<Color> ("colorSeparator"),
				HeightRequest = 1,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			RootView.Children.Add (separator);
			//Navigation
			Grid navigationGrid = new Grid {
				ColumnSpacing = 8
			};
			// Two star columns of equal width sit on either side of an auto column, which keeps
			// the progress label centered whatever the button widths are.
			navigationGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			navigationGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
			navigationGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Star });
			navigationGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
			StackLayout previousStack = new StackLayout {
				Orientation = StackOrientation.Horizontal
			};
			// EndAndExpand pushes the previous button against the label column; the next button
			// uses Start, so both buttons sit next to the label.
			_previousButton = new Button {
				HorizontalOptions = LayoutOptions.EndAndExpand,
				Text = "Previous"
			};
			_previousButton.SetBinding (Button.CommandProperty, "PreviousCommand");
			// The previous button is hidden on the first item through InverseBoolConverter.
			_previousButton.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsFirstItem", converter: FindStaticResource<IValueConverter> ("InverseBoolConverter")));
			previousStack.Children.Add (_previousButton);
			navigationGrid.Children.Add (previousStack, 0, 0);
			Label progressLabel = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = colorLabelDark,
				VerticalTextAlignment = TextAlignment.Center
			};
			// The label shows the progress text supplied by the binding context, between the two
			// buttons.
			progressLabel.SetBinding (Label.TextProperty, "ProgressText", BindingMode.TwoWay);
			navigationGrid.Children.Add (progressLabel, 1, 0);
			StackLayout nextStack = new StackLayout {
				Orientation = StackOrientation.Horizontal
			};
			Button nextButton = new Button {
				HorizontalOptions = LayoutOptions.Start
			};
			nextButton.SetBinding (Button.CommandProperty, "NextCommand");
			// The next button copies the previous button's rendered width so the two buttons
			// match.
			nextButton.SetBinding (VisualElement.WidthRequestProperty, new Binding ("Width", source: _previousButton));
			// The next button's text comes only from these triggers: "Finish" when IsLastItem is
			// true and "Next" when it is false.
			DataTrigger lastItemTrigger = new DataTrigger (typeof (Button)) {
				Binding = new Binding ("IsLastItem"),
				Value = "true"
			};
			lastItemTrigger.Setters.Add (new Setter { Property = Button.TextProperty, Value = "Finish" });
			nextButton.Triggers.Add (lastItemTrigger);
			DataTrigger notLastItemTrigger = new DataTrigger (typeof (Button)) {
				Binding = new Binding ("IsLastItem"),
				Value = "false"
			};
			notLastItemTrigger.Setters.Add (new Setter { Property = Button.TextProperty, Value = "Next" });
			nextButton.Triggers.Add (notLastItemTrigger);
			nextStack.Children.Add (nextButton);
			navigationGrid.Children.Add (nextStack, 2, 0);
			RootView.Children.Add (navigationGrid);
			_sheetPage = this;
			// An existing name scope is reused if one is attached; otherwise a new one is created
			// and attached, so the names below are always registered somewhere.
			INameScope nameScope = NameScope.GetNameScope (this) ?? new NameScope ();
			NameScope.SetNameScope (this, nameScope);
			// These names let other code look up the page, root, scroll view, photo and previous
			// button through the name scope.
			RegisterElementName (nameScope, "_sheetPage", this);
			RegisterElementName (nameScope, "RootView", RootView);
			RegisterElementName (nameScope, "ScrollViewMain", ScrollViewMain);
			RegisterElementName (nameScope, "Photo", Photo);
			RegisterElementName (nameScope, "_previousButton", _previousButton);
			// The control template supplies the surrounding page chrome, and RootView becomes its
			// content.
			ContentView pageTemplateView = new ContentView {
				ControlTemplate = FindStaticResource<ControlTemplate> ("StandAlonePageTemplate"),
				Content = RootView
			};
			Content = pageTemplateView;
		}

		/// <summary>
		/// Registers the element under the name and sets StyleId to the same name only when StyleId
		/// is still null, so an existing StyleId is kept.
		/// </summary>
		private static void RegisterElementName (INameScope nameScope, string name, Element element)
		{
			nameScope.RegisterName (name, element);
			if (element.StyleId == null) {
				element.StyleId = name;
			}
		}

		/// <summary>
		/// Calls ProvideValue with no service provider and casts the result to ImageSource; the
		/// string passed in is a resource name such as
		/// "PritaVia.Base.Resources.ic_add_photo_36pt.png".
		/// </summary>
		private static ImageSource LoadImageResource (string source)
		{
			return (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = source }).ProvideValue (null);
		}

		/// <summary>
		/// Looks in the page's Resources, including its merged dictionaries, then in
		/// Application.Current.Resources; returns default(T) if neither holds the key. A value of
		/// another type throws on the cast.
		/// </summary>
		private T FindStaticResource<T> (string key)
		{
			if (Resources != null && Resources.TryGetValue (key, out object value)) {
				return (T)value;
			}
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out value)) {
				return (T)value;
			}
			return default (T);
		}
	}
}
