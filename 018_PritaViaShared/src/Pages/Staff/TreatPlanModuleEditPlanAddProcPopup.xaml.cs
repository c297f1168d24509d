/*
 * Builds the popup in code: a list bound to ListProcsToAdd whose item template switches with
 * device orientation, and a background whose tap runs the bound CloseCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using WeldaNex;
using PritaVia.Forms;
using PritaVia.Shared.Pages.Staff.TxPlanModule;
using Rg.Plugins.Popup.Extensions;

namespace PritaVia.Shared.Pages.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TreatPlanModuleEditPlanAddProcPopup : PopupPageBase
    {
        #region Properties Private
        private TreatPlanModuleEditPlanAddProcPopupCellSizing sizing;
        #endregion

        #region Init
        public TreatPlanModuleEditPlanAddProcPopup()
        {
            InitializeComponent();
        }
        #endregion

        #region Layout
        /// <summary>
        /// The landscape state reapplies the horizontal template so rotating back from portrait
        /// restores it.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = (Color)Application.Current.Resources["colorSemiTransparent"];
            //Resources
            Style styleGridHeaderLabel = new Style(typeof(Label));
            styleGridHeaderLabel.Setters.Add(new Setter { Property = Label.PaddingProperty, Value = new Thickness(0) });
            styleGridHeaderLabel.Setters.Add(new Setter { Property = Label.FontAttributesProperty, Value = FontAttributes.Bold });
            styleGridHeaderLabel.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.SlateGray });
            Resources.Add("GridHeaderLabel", styleGridHeaderLabel);
            Style styleGridFrame = new Style(typeof(Frame));
            styleGridFrame.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(1) });
            styleGridFrame.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(5) });
            styleGridFrame.Setters.Add(new Setter { Property = Frame.CornerRadiusProperty, Value = 5f });
            Resources.Add("GridFrame", styleGridFrame);
            Style styleGridStylized = new Style(typeof(Grid));
            styleGridStylized.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(5) });
            styleGridStylized.Setters.Add(new Setter { Property = Layout.PaddingProperty, Value = new Thickness(5) });
            styleGridStylized.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 10d });
            styleGridStylized.Setters.Add(new Setter { Property = Grid.ColumnSpacingProperty, Value = 10d });
            Resources.Add("GridStylized", styleGridStylized);
            DataTemplate templateProcToggleHorizontal = new DataTemplate(CreateProcToggleHorizontalView);
            Resources.Add("ProcToggleHorizontal", templateProcToggleHorizontal);
            DataTemplate templateProcToggleVertical = new DataTemplate(CreateProcToggleVerticalView);
            Resources.Add("ProcToggleVertical", templateProcToggleVertical);
            //Content
            ContentView contentViewBackground = new ContentView();
            TapGestureRecognizer tapGestureRecognizerClose = new TapGestureRecognizer();
            tapGestureRecognizerClose.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CloseCommand"));
            contentViewBackground.GestureRecognizers.Add(tapGestureRecognizerClose);
            Frame frameMain = new Frame();
            frameMain.CornerRadius = (float)Application.Current.Resources["cornerRadius"];
            frameMain.Margin = Device.Idiom == TargetIdiom.Tablet ? new Thickness(50) : new Thickness(25);
            frameMain.BackgroundColor = (Color)Application.Current.Resources["colorLight"];
            Grid gridMain = new Grid();
            gridMain.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            gridMain.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            Label labelTitle = new Label
            {
                Text = "Manage Procedures",
                TextDecorations = TextDecorations.Underline,
                FontAttributes = FontAttributes.Bold,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(labelTitle, 0);
            gridMain.Children.Add(labelTitle);
            ODListView listViewProcs = new ODListView();
            Grid.SetRow(listViewProcs, 1);
            listViewProcs.SetBinding(ListView.ItemsSourceProperty, new Binding("ListProcsToAdd"));
            listViewProcs.ItemTemplate = templateProcToggleHorizontal;
            listViewProcs.HasUnevenRows = true;
            listViewProcs.SeparatorVisibility = SeparatorVisibility.None;
            listViewProcs.SelectionMode = ListViewSelectionMode.None;
            VisualStateGroup visualStateGroupOrientation = new VisualStateGroup();
            VisualState visualStateLandscape = new VisualState { Name = "Landscape" };
            visualStateLandscape.StateTriggers.Add(new OrientationStateTrigger { Orientation = DeviceOrientation.Landscape });
            visualStateLandscape.Setters.Add(new Setter { Property = ListView.ItemTemplateProperty, Value = templateProcToggleHorizontal });
            visualStateGroupOrientation.States.Add(visualStateLandscape);
            VisualState visualStatePortrait = new VisualState { Name = "Portrait" };
            visualStatePortrait.StateTriggers.Add(new OrientationStateTrigger { Orientation = DeviceOrientation.Portrait });
            visualStatePortrait.Setters.Add(new Setter { Property = ListView.ItemTemplateProperty, Value = templateProcToggleVertical });
            visualStateGroupOrientation.States.Add(visualStatePortrait);
            VisualStateManager.GetVisualStateGroups(listViewProcs).Add(visualStateGroupOrientation);
            gridMain.Children.Add(listViewProcs);
            frameMain.Content = gridMain;
            contentViewBackground.Content = frameMain;
            Content = contentViewBackground;
        }
        #endregion
    }
}
