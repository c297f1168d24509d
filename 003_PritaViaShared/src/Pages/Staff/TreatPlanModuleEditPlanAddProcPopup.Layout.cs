/*
 * Builds a popup listing procedures, its row template chosen by orientation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.Pages.Staff
{
    public partial class TreatPlanModuleEditPlanAddProcPopup : PopupPageBase
    {
        /// <summary>
        /// Templates are registered before being looked up by key.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor=(Color)Application.Current.Resources["colorSemiTransparent"];
            Style styleGridHeaderLabel=new Style(typeof(Label));
            styleGridHeaderLabel.Setters.Add(new Setter { Property=Label.PaddingProperty,Value=new Thickness(0) });
            styleGridHeaderLabel.Setters.Add(new Setter { Property=Label.FontAttributesProperty,Value=FontAttributes.Bold });
            styleGridHeaderLabel.Setters.Add(new Setter { Property=Label.TextColorProperty,Value=Color.SlateGray });
            Resources.Add("GridHeaderLabel",styleGridHeaderLabel);
            Style styleGridFrame=new Style(typeof(Frame));
            styleGridFrame.Setters.Add(new Setter { Property=View.MarginProperty,Value=new Thickness(1) });
            styleGridFrame.Setters.Add(new Setter { Property=Xamarin.Forms.Layout.PaddingProperty,Value=new Thickness(5) });
            styleGridFrame.Setters.Add(new Setter { Property=Frame.CornerRadiusProperty,Value=5f });
            Resources.Add("GridFrame",styleGridFrame);
            Style styleGridStylized=new Style(typeof(Grid));
            styleGridStylized.Setters.Add(new Setter { Property=View.MarginProperty,Value=new Thickness(5) });
            styleGridStylized.Setters.Add(new Setter { Property=Xamarin.Forms.Layout.PaddingProperty,Value=new Thickness(5) });
            styleGridStylized.Setters.Add(new Setter { Property=Grid.RowSpacingProperty,Value=10d });
            styleGridStylized.Setters.Add(new Setter { Property=Grid.ColumnSpacingProperty,Value=10d });
            Resources.Add("GridStylized",styleGridStylized);
            Resources.Add("ProcToggleHorizontal",new DataTemplate(CreateAddProcViewCell));
            Resources.Add("ProcToggleVertical",new DataTemplate(CreateAddProcTemplateCell));
            TapGestureRecognizer tapClose=new TapGestureRecognizer();
            tapClose.SetBinding(TapGestureRecognizer.CommandProperty,"CloseCommand");
            Frame frame=new Frame {
                CornerRadius=(float)Application.Current.Resources["cornerRadius"],
                Margin=Device.Idiom==TargetIdiom.Tablet ? new Thickness(50) : new Thickness(25),
                BackgroundColor=(Color)Application.Current.Resources["colorLight"]
            };
            Grid grid=new Grid();
            grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(1,GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height=new GridLength(6,GridUnitType.Star) });
            Label labelTitle=new Label {
                Text="Manage Procedures",
                TextDecorations=TextDecorations.Underline,
                FontAttributes=FontAttributes.Bold,
                FontSize=Device.GetNamedSize(NamedSize.Large,typeof(Label)),
                HorizontalOptions=LayoutOptions.Center,
                VerticalOptions=LayoutOptions.Center
            };
            Grid.SetRow(labelTitle,0);
            grid.Children.Add(labelTitle);
            ODListView listViewProcs=new ODListView();
            Grid.SetRow(listViewProcs,1);
            listViewProcs.SetBinding(ListView.ItemsSourceProperty,"ListProcsToAdd");
            listViewProcs.ItemTemplate=(DataTemplate)Resources["ProcToggleHorizontal"];
            listViewProcs.HasUnevenRows=true;
            listViewProcs.SeparatorVisibility=SeparatorVisibility.None;
            listViewProcs.SelectionMode=ListViewSelectionMode.None;
            VisualState stateLandscape=new VisualState { Name="Landscape" };
            stateLandscape.StateTriggers.Add(new OrientationStateTrigger { Orientation=DeviceOrientation.Landscape });
            stateLandscape.Setters.Add(new Setter { Property=ListView.ItemTemplateProperty,Value=Resources["ProcToggleHorizontal"] });
            VisualState statePortrait=new VisualState { Name="Portrait" };
            statePortrait.StateTriggers.Add(new OrientationStateTrigger { Orientation=DeviceOrientation.Portrait });
            statePortrait.Setters.Add(new Setter { Property=ListView.ItemTemplateProperty,Value=Resources["ProcToggleVertical"] });
            VisualStateGroup groupOrientation=new VisualStateGroup();
            groupOrientation.States.Add(stateLandscape);
            groupOrientation.States.Add(statePortrait);
            VisualStateManager.GetVisualStateGroups(listViewProcs).Add(groupOrientation);
            grid.Children.Add(listViewProcs);
            frame.Content=grid;
            ContentView contentView=new ContentView { Content=frame };
            contentView.GestureRecognizers.Add(tapClose);
            Content=contentView;
        }
    }
}
