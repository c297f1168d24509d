/*
 * Defines the procedure card that the staff plan-editing page uses, plus the two helpers the card
 * relies on for font sizes and styled resources. The page keeps an index handed in at construction
 * and, whenever its binding context changes, copies that context's Proc value into PatProc.
 * CreateProcTemplate builds a DataTemplate whose factory runs once per card, binding each label to
 * a path under Proc on the card's own binding context. The priority picker is the one control that
 * reaches back to the page, taking its choices from the page's ModuleData.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WeldaNex;
using System.Data;
using CodeBase;
using PritaVia.Base;
using SkiaSharp.Views.Forms;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.ComponentModel;

namespace PritaVia.Shared.Pages.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TreatPlanModuleEditPlanPage : PageBase
	{
        /// <summary>
        /// Wrapper over a bindable property, so bindings and style triggers can observe the
        /// procedure that OnBindingContextChanged assigns.
        /// </summary>
        public PatientProcedure PatProc {
            get { return (PatientProcedure) GetValue(PatProcProperty); }
            set { SetValue(PatProcProperty, value); }
        }

        /// <summary>
        /// Index supplied by the caller; the constructor assigns it after InitializeComponent has
        /// run.
        /// </summary>
        public int IdxOfEditPP=0;

		public TreatPlanModuleEditPlanPage (int idxOfEditPP)
		{
			InitializeComponent ();
            IdxOfEditPP = idxOfEditPP;
		}

        /// <summary>
        /// Keeps PatProc in step with whatever object is set as the page's binding context.
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            // The base call runs first so that inherited binding context still reaches child
            // elements before PatProc changes.
            base.OnBindingContextChanged();
            // A null context, such as when the page is cleared, leaves PatProc unchanged. The
            // context is read by reflection, so it must expose a public property named Proc that
            // holds a PatientProcedure, or GetProperty yields null and the GetValue call throws.
            if (BindingContext != null) PatProc = ((PatientProcedure)BindingContext.GetType().GetProperty("Proc").GetValue(BindingContext, null));
        }

        ///<summary>Builds the template that shows the procedure being edited along with its tooth, surface, priority and appointment status.</summary>
        private DataTemplate CreateProcTemplate()
        {
            // The factory lambda runs once for each templated item, so every card gets fresh
            // controls and nothing is shared between cards.
            return new DataTemplate(() => {
                // The cast to float unboxes the resource, so the cornerRadius resource must be
                // stored as a float. A double value would throw InvalidCastException.
                Frame frameOuter = new Frame {
                    Margin = new Thickness(5),
                    Padding = new Thickness(0),
                    CornerRadius = (float)GetStaticResource("cornerRadius"),
                    IsClippedToBounds = true
                };
                StackLayout stackMain = new StackLayout();
                //Header with the description and the procedure code
                Frame frameHeader = new Frame {
                    BackgroundColor = (Color)GetStaticResource("colorSecondary"),
                    Padding = new Thickness(5),
                    Margin = new Thickness(0),
                    CornerRadius = 0,
                    HasShadow = false
                };
                Grid gridHeader = new Grid();
                Label labelDescription = new Label {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = GetPlatformFontSize(),
                    TextColor = (Color)GetStaticResource("colorLight"),
                    FontAttributes = FontAttributes.Bold
                };
                // Relative paths like this one resolve against each card's binding context, not
                // against the page.
                labelDescription.SetBinding(Label.TextProperty, "Proc.Description");
                Grid.SetColumn(labelDescription, 0);
                // The description spans columns 0 and 1 and the code sits in column 2, so a long
                // description is truncated at its tail instead of overlapping the code.
                Grid.SetColumnSpan(labelDescription, 2);
                gridHeader.Children.Add(labelDescription);
                Label labelProcCode = new Label {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.End,
                    FontSize = GetPlatformFontSize(),
                    TextColor = (Color)GetStaticResource("colorLight"),
                    FontAttributes = FontAttributes.Bold
                };
                labelProcCode.SetBinding(Label.TextProperty, "Proc.ProcCode");
                Grid.SetColumn(labelProcCode, 2);
                gridHeader.Children.Add(labelProcCode);
                frameHeader.Content = gridHeader;
                stackMain.Children.Add(frameHeader);
                //Grid with the procedure details
                Grid gridDetails = new Grid {
                    Margin = new Thickness(0),
                    Padding = new Thickness(10),
                    RowSpacing = 10,
                    ColumnSpacing = 10
                };
                // One auto-height row holds all four detail cells.
                gridDetails.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The four columns all use 4-star widths, so each takes a quarter of the width
                // left after the 10-unit column spacing.
                gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                //Tooth number
                Frame frameTooth = new Frame { Style = (Style)GetStaticResource("GridFrame") };
                Grid.SetRow(frameTooth, 0);
                Grid.SetColumn(frameTooth, 0);
                StackLayout stackTooth = new StackLayout {
                    BackgroundColor = Color.White,
                    Margin = new Thickness(0, 1, 1, 1),
                    Padding = new Thickness(0)
                };
                stackTooth.Children.Add(new Label { Text = "Tooth Number", Style = (Style)GetStaticResource("GridHeaderLabel") });
                Label labelToothNum = new Label {
                    TextColor = (Color)GetStaticResource("colorLabel"),
                    Padding = new Thickness(3)
                };
                labelToothNum.SetBinding(Label.TextProperty, "Proc.ToothNum");
                stackTooth.Children.Add(labelToothNum);
                frameTooth.Content = stackTooth;
                gridDetails.Children.Add(frameTooth);
                //Surface
                Frame frameSurf = new Frame { Style = (Style)GetStaticResource("GridFrame") };
                Grid.SetRow(frameSurf, 0);
                Grid.SetColumn(frameSurf, 1);
                StackLayout stackSurf = new StackLayout {
                    BackgroundColor = Color.White,
                    Margin = new Thickness(1),
                    Padding = new Thickness(0)
                };
                stackSurf.Children.Add(new Label { Text = "Surface", Style = (Style)GetStaticResource("GridHeaderLabel") });
                Label labelSurf = new Label {
                    TextColor = (Color)GetStaticResource("colorLabel"),
                    Padding = new Thickness(3)
                };
                labelSurf.SetBinding(Label.TextProperty, "Proc.Surf");
                stackSurf.Children.Add(labelSurf);
                frameSurf.Content = stackSurf;
                gridDetails.Children.Add(frameSurf);
                //Priority
                Frame framePriority = new Frame { Style = (Style)GetStaticResource("GridFrame") };
                Grid.SetRow(framePriority, 0);
                Grid.SetColumn(framePriority, 2);
                StackLayout stackPriority = new StackLayout {
                    BackgroundColor = Color.White,
                    Margin = new Thickness(1),
                    Padding = new Thickness(0)
                };
                stackPriority.Children.Add(new Label { Text = "Priority", Style = (Style)GetStaticResource("GridHeaderLabel") });
                ODPicker pickerPriority = new ODPicker();
                // The picker binds both SelectedIndex and SelectedItem, so DefSelectedIndex and
                // Def on the item both drive the selection and must agree.
                pickerPriority.SetBinding(Picker.SelectedIndexProperty, "DefSelectedIndex");
                pickerPriority.DisplayMemberPath = "ItemName";
                // With source set to this, the path starts at the page, and every card lists the
                // choices held in the page context's ModuleData rather than anything on its own
                // item.
                pickerPriority.SetBinding(BindablePicker.ItemsSourceProperty, new Binding("BindingContext.ModuleData.ListAvailablePriority", source: this));
                pickerPriority.SetBinding(BindablePicker.SelectedItemProperty, "Def");
                // The command is looked up on each card's binding context, so the item must expose
                // ManageProcPriorityCommand.
                pickerPriority.SetBinding(ODPicker.ItemSelectedCommandProperty, "ManageProcPriorityCommand");
                stackPriority.Children.Add(pickerPriority);
                framePriority.Content = stackPriority;
                gridDetails.Children.Add(framePriority);
                //Has appointment
                Frame frameHasApt = new Frame { Style = (Style)GetStaticResource("GridFrame") };
                Grid.SetRow(frameHasApt, 0);
                Grid.SetColumn(frameHasApt, 3);
                StackLayout stackHasApt = new StackLayout {
                    BackgroundColor = Color.White,
                    Margin = new Thickness(1),
                    Padding = new Thickness(0)
                };
                stackHasApt.Children.Add(new Label { Text = "Has Appointment", Style = (Style)GetStaticResource("GridHeaderLabel") });
                // The checkbox is disabled, so it only shows Proc.HasApt and cannot be toggled
                // from this card.
                CheckBox checkHasApt = new CheckBox {
                    IsEnabled = false,
                    Color = Color.Black
                };
                checkHasApt.SetBinding(CheckBox.IsCheckedProperty, "Proc.HasApt");
                stackHasApt.Children.Add(checkHasApt);
                frameHasApt.Content = stackHasApt;
                gridDetails.Children.Add(frameHasApt);
                stackMain.Children.Add(gridDetails);
                frameOuter.Content = stackMain;
                // The outer frame clips to its bounds, which keeps the square header corners
                // inside the rounded card.
                return frameOuter;
            });
        }

        ///<summary>Large on iOS, Medium on Android, and the default label size elsewhere.</summary>
        private static double GetPlatformFontSize()
        {
            // For example, an iOS device gets the Large named size and an Android device gets
            // Medium. Any other platform string falls to the default branch.
            switch (Device.RuntimePlatform) {
                case Device.iOS:
                    return Device.GetNamedSize(NamedSize.Large, typeof(Label));
                case Device.Android:
                    return Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                default:
                    // DefaultValue is an object, so the cast unboxes the stored double.
                    return (double)Label.FontSizeProperty.DefaultValue;
            }
        }

        ///<summary>Looks up a resource on this page first and then on the application.</summary>
        private object GetStaticResource(string key)
        {
            // A key defined in the page's own dictionary overrides one with the same name in the
            // application. The null check covers a page with no resource dictionary.
            if (Resources != null && Resources.TryGetValue(key, out object value)) return value;
            // The application dictionary is the final step of the lookup, so a key missing from
            // both reaches this indexer and is not returned as null.
            return Application.Current.Resources[key];
        }
    }
}
