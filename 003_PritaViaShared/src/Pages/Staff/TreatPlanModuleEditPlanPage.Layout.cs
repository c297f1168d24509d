/*
 * Builds the plan-editing page in code, choosing the procedure template by device idiom.
 */
using System.Collections.Generic;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
	public partial class TreatPlanModuleEditPlanPage : PageBase {
		/// <summary>
		/// Resources resolve through the page's merged dictionaries first, then application
		/// resources.
		/// </summary>
		private void InitializeComponent() {
			INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("_EditPlanPage", this);
			if(StyleId == null) {
				StyleId = "_EditPlanPage";
			}
			_EditPlanPage = this;

			#region Resources
			ContentView conEditPlan = new ContentView();
			ResourceDictionary resourcesPage = new ResourceDictionary();
			ResourceDictionary resourcesLocal = new ResourceDictionary();
			Style styleGridHeaderLabel = new Style(typeof(Label));
			styleGridHeaderLabel.Setters.Add(new Setter() { Property = Label.PaddingProperty, Value = new Thickness(0) });
			styleGridHeaderLabel.Setters.Add(new Setter() { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
			styleGridHeaderLabel.Setters.Add(new Setter() { Property = Label.TextColorProperty, Value = Color.SlateGray });
			resourcesLocal.Add("GridHeaderLabel", styleGridHeaderLabel);
			Style styleGridFrame = new Style(typeof(Frame));
			styleGridFrame.Setters.Add(new Setter() { Property = View.MarginProperty, Value = new Thickness(0, 1, 1, 1) });
			styleGridFrame.Setters.Add(new Setter() { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(5) });
			styleGridFrame.Setters.Add(new Setter() { Property = VisualElement.HeightRequestProperty, Value = 70d });
			styleGridFrame.Setters.Add(new Setter() { Property = Frame.CornerRadiusProperty, Value = 5f });
			resourcesLocal.Add("GridFrame", styleGridFrame);
			DataTemplate tpProcTablet = new DataTemplate();
			ProcTabletLoader loaderProcTablet = new ProcTabletLoader();
			loaderProcTablet.parentValues = new object[] { tpProcTablet, resourcesLocal, resourcesPage, conEditPlan, this };
			loaderProcTablet.root = this;
			((IDataTemplate)tpProcTablet).LoadTemplate = loaderProcTablet.LoadDataTemplate;
			resourcesLocal.Add("tpProcTablet", tpProcTablet);
			DataTemplate tpProcMobile = new DataTemplate();
			ProcMobileLoader loaderProcMobile = new ProcMobileLoader();
			loaderProcMobile.parentValues = new object[] { tpProcMobile, resourcesLocal, resourcesPage, conEditPlan, this };
			loaderProcMobile.root = this;
			((IDataTemplate)tpProcMobile).LoadTemplate = loaderProcMobile.LoadDataTemplate;
			resourcesLocal.Add("tpProcMobile", tpProcMobile);
			resourcesPage.MergedDictionaries.Add(resourcesLocal);
			resourcesPage.MergedDictionaries.Add(new PritaViaResourceDictionary());
			conEditPlan.Resources = resourcesPage;
			object FindResource(string key) {
				return resourcesPage.TryGetValue(key, out object value) ? value : Application.Current.Resources[key];
			}
			#endregion

			#region Toolbar Item Menu List
			SetBinding(TitleProperty, new Binding("SelectedItem.Heading"));
			ToolbarItem toolbarAdd = new ToolbarItem() {
				Text = "Save",
			};
			toolbarAdd.SetBinding(ToolbarItem.IsEnabledProperty, new Binding("IsNew"));
			toolbarAdd.SetBinding(ToolbarItem.CommandProperty, new Binding("SaveTreatPlan_Command"));
			ToolbarItems.Add(toolbarAdd);
			#endregion
			#region FAB save
			ODFloatingButtonView stfAddFAB = new ODFloatingButtonView();
			stfAddFAB.SetBinding(ODFloatingButtonView.IsButtonVisibleProperty, new Binding(nameof(TreatPlanModuleEditPlanVM.IsArchived),
				converter: (IValueConverter)FindResource("InverseBoolConverter")));

			stfAddFAB.SetBinding(ODFloatingButtonView.ButtonClickCommandProperty, new Binding(nameof(TreatPlanModuleEditPlanVM.ManageProcCommand)));

			stfAddFAB.FrameBackgroundColor = (Color)FindResource("colorAccent");
			stfAddFAB.IconColor = (Color)FindResource("colorAccent_icon");
			stfAddFAB.ButtonImageSource = (ImageSource)new PritaVia.Base.SvgResourceExtension() {
				Source = "PritaVia.Base.Resources.plus_solid.svg",
			}.ProvideValue(null);

			#endregion

			ScrollView svrEditPlan = new ScrollView();
			StackLayout stlOuter = new StackLayout();
			Frame frmOuter = new Frame();
			frmOuter.Margin = Device.Idiom == TargetIdiom.Tablet ? new Thickness(5) : new Thickness(0);
			frmOuter.CornerRadius = (float)FindResource("cornerRadius");
			frmOuter.SetValue(Frame.IsClippedToBoundsProperty, true);
			StackLayout stlFrames = new StackLayout();
			stlFrames.SetValue(StackLayout.MarginProperty, new Thickness(5));

			Frame frmHeading = new Frame();
			frmHeading.Style = (Style)FindResource("GridFrame");
			StackLayout stlHeading = new StackLayout();
			stlHeading.SetValue(BackgroundColorProperty, Color.White);
			stlHeading.SetValue(View.MarginProperty, new Thickness(1));
			stlHeading.SetValue(PaddingProperty, new Thickness(0));
			Label lblDescription = new Label();
			lblDescription.SetValue(Label.TextProperty, "Heading");
			lblDescription.Style = (Style)FindResource("GridHeaderLabel");
			stlHeading.Children.Add(lblDescription);
			ODEditor edtHeading = new ODEditor();
			edtHeading.SetBinding(Editor.TextProperty, new Binding("SelectedItem.Heading", BindingMode.TwoWay));
			stlHeading.Children.Add(edtHeading);
			frmHeading.SetValue(ContentView.ContentProperty, stlHeading);
			stlFrames.Children.Add(frmHeading);

			Frame frmNote = new Frame();
			frmNote.Style = (Style)FindResource("GridFrame");
			frmNote.SetValue(HeightRequestProperty, 140d);
			StackLayout stlNote = new StackLayout();
			stlNote.SetValue(BackgroundColorProperty, Color.White);
			stlNote.SetValue(View.MarginProperty, new Thickness(1));
			stlNote.SetValue(PaddingProperty, new Thickness(0));
			Label lblNote = new Label();
			lblNote.SetValue(Label.TextProperty, "Note");
			lblNote.Style = (Style)FindResource("GridHeaderLabel");
			stlNote.Children.Add(lblNote);
			ODEditor edtNote = new ODEditor();
			edtNote.SetBinding(Editor.TextProperty, new Binding("SelectedItem.Note", BindingMode.TwoWay));
			edtNote.SetValue(ODEditor.MaxLinesProperty, 5);
			edtNote.SetValue(BackgroundColorProperty, Color.Transparent);
			edtNote.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
			stlNote.Children.Add(edtNote);
			frmNote.SetValue(ContentView.ContentProperty, stlNote);
			stlFrames.Children.Add(frmNote);
			frmOuter.SetValue(ContentView.ContentProperty, stlFrames);
			stlOuter.Children.Add(frmOuter);

			Label lblProcHeader = new Label();
			lblProcHeader.SetValue(Label.TextProperty, "Procedures");
			lblProcHeader.SetValue(Label.HorizontalOptionsProperty, LayoutOptions.Center);
			if(Device.RuntimePlatform == Device.iOS) {
				lblProcHeader.FontSize = Device.GetNamedSize(NamedSize.Large, lblProcHeader);
			}
			else if(Device.RuntimePlatform == Device.Android) {
				lblProcHeader.FontSize = Device.GetNamedSize(NamedSize.Medium, lblProcHeader);
			}
			lblProcHeader.SetValue(Label.FontAttributesProperty, FontAttributes.Bold);
			stlOuter.Children.Add(lblProcHeader);

			StackLayout stlProcedures = new StackLayout();
			stlProcedures.SetBinding(IsVisibleProperty, new Binding(nameof(TreatPlanModuleEditPlanVM.IsArchived),
				converter: (IValueConverter)FindResource("InverseBoolConverter")));
			stlProcedures.SetBinding(BindableLayout.ItemsSourceProperty, new Binding(nameof(TreatPlanModuleEditPlanVM.ListProcsPriority)));

			stlProcedures.SetValue(BindableLayout.ItemTemplateProperty, Device.Idiom == TargetIdiom.Tablet
				? (DataTemplate)FindResource("tpProcTablet")
				: (DataTemplate)FindResource("tpProcMobile"));

			stlOuter.Children.Add(stlProcedures);
			svrEditPlan.Content = stlOuter;
			stfAddFAB.SetValue(ODFloatingButtonView.ViewBehindProperty, svrEditPlan);
			conEditPlan.SetValue(ContentView.ContentProperty, stfAddFAB);
			this.SetValue(PageBase.BodyProperty, conEditPlan);
		}
	}
}
