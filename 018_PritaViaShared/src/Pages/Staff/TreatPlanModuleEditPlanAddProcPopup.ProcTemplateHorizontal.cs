/*
 * Builds, in code rather than XAML, the row template for the procedure list in the add-procedure
 * popup: each row is a rounded card with a colored header holding the description and code, then a
 * four-column details row with tooth, surface and status cells and an include toggle.
 * CreateProcTemplate calls CreateDetailFrame for the three read-only cells. Both take colors,
 * sizes and styles from the application's resources through GetResource. All bindings resolve
 * against the row's item, which has to expose Proc and AddToPlan.
 */
using PritaVia.Base;
using PritaVia.Base.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    public partial class TreatPlanModuleEditPlanAddProcPopup : PopupPageBase
    {
        ///<summary>Builds the row template for one procedure: a header with description and code, then tooth, surface, status and an include toggle.</summary>
        private static DataTemplate CreateProcTemplate()
        {
            // The lambda runs once for each cell the list creates, so every row gets its own
            // control tree and only the resource values are shared between rows.
            return new DataTemplate(() =>
            {
                ViewCell viewCell = new ViewCell();
                Frame frameOuter = new Frame();
                frameOuter.Margin = new Thickness(10);
                frameOuter.Padding = new Thickness(0);
                frameOuter.CornerRadius = GetResource<float>("cornerRadius");
                // Clipping keeps the square-cornered header inside the rounded outer corners.
                frameOuter.IsClippedToBounds = true;
                StackLayout stackMain = new StackLayout();
                stackMain.Spacing = 0;
                //Header
                Frame frameHeader = new Frame();
                frameHeader.Padding = new Thickness(3);
                frameHeader.Margin = new Thickness(0);
                frameHeader.CornerRadius = 0f;
                frameHeader.BackgroundColor = GetResource<Color>("colorSecondary");
                frameHeader.IsClippedToBounds = true;
                frameHeader.HasShadow = false;
                Grid gridHeader = new Grid();
                gridHeader.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                Frame frameDescription = new Frame();
                frameDescription.BackgroundColor = GetResource<Color>("colorSecondary");
                // The description spans columns 0 and 1 and the code spans columns 2 and 3, so the
                // header is split into a left and a right half.
                Grid.SetColumn(frameDescription, 0);
                Grid.SetColumnSpan(frameDescription, 2);
                frameDescription.CornerRadius = 0f;
                frameDescription.Padding = new Thickness(3);
                frameDescription.HasShadow = false;
                Label labelDescription = new Label();
                labelDescription.SetBinding(Label.TextProperty, new Binding("Proc.Description"));
                labelDescription.TextColor = GetResource<Color>("colorLight");
                labelDescription.FontAttributes = FontAttributes.Bold;
                labelDescription.HorizontalOptions = LayoutOptions.StartAndExpand;
                labelDescription.VerticalOptions = LayoutOptions.StartAndExpand;
                frameDescription.Content = labelDescription;
                gridHeader.Children.Add(frameDescription);
                Frame frameProcCode = new Frame();
                frameProcCode.BackgroundColor = GetResource<Color>("colorSecondary");
                Grid.SetColumn(frameProcCode, 2);
                Grid.SetColumnSpan(frameProcCode, 2);
                frameProcCode.CornerRadius = 0f;
                frameProcCode.Padding = new Thickness(3);
                frameProcCode.HasShadow = false;
                Label labelProcCode = new Label();
                labelProcCode.SetBinding(Label.TextProperty, new Binding("Proc.ProcCode"));
                labelProcCode.TextColor = GetResource<Color>("colorLight");
                labelProcCode.FontAttributes = FontAttributes.Bold;
                // EndAndExpand pushes the code to the right edge, opposite the left-aligned
                // description.
                labelProcCode.HorizontalOptions = LayoutOptions.EndAndExpand;
                labelProcCode.VerticalOptions = LayoutOptions.StartAndExpand;
                frameProcCode.Content = labelProcCode;
                gridHeader.Children.Add(frameProcCode);
                frameHeader.Content = gridHeader;
                stackMain.Children.Add(frameHeader);
                //Details
                Grid gridDetails = new Grid();
                gridDetails.Style = GetResource<Style>("GridStylized");
                gridDetails.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Four equal star columns give each of the three detail cells and the toggle a
                // quarter of the row width.
                gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                gridDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The first cell's margin is (0, 1, 1, 1), with a left side of 0, so it sits flush
                // with the card's left edge, while the next two keep 1 on every side.
                gridDetails.Children.Add(CreateDetailFrame(0, new Thickness(0, 1, 1, 1), "Tooth Number", "Proc.ToothNum"));
                gridDetails.Children.Add(CreateDetailFrame(1, new Thickness(1), "Surface", "Proc.Surf"));
                gridDetails.Children.Add(CreateDetailFrame(2, new Thickness(1), "Status", "Proc.ProcStatus"));
                ODButtonBool buttonInclude = new ODButtonBool();
                Grid.SetRow(buttonInclude, 0);
                Grid.SetColumn(buttonInclude, 3);
                buttonInclude.SetValue(ODButton.TextProperty, "Include");
                buttonInclude.WidthRequest = 200;
                buttonInclude.HeightRequest = 50;
                buttonInclude.Margin = new Thickness(5);
                // The SVG markup extension is used from code by calling ProvideValue directly and
                // casting the result to ImageSource; one icon is for the unchecked state and one
                // for the checked state.
                buttonInclude.IconUnchecked = (ImageSource)((IMarkupExtension)new SvgResourceExtension { Source = "PritaVia.Base.Resources.square_uncheck_regular.svg" }).ProvideValue(null);
                buttonInclude.IconChecked = (ImageSource)((IMarkupExtension)new SvgResourceExtension { Source = "PritaVia.Base.Resources.square_check_regular.svg" }).ProvideValue(null);
                buttonInclude.IsCheckedColor = GetResource<Color>("colorSecondary");
                // The toggle's checked state follows the row item's AddToPlan value.
                buttonInclude.SetBinding(ODButtonBool.IsCheckedProperty, new Binding("AddToPlan"));
                gridDetails.Children.Add(buttonInclude);
                stackMain.Children.Add(gridDetails);
                frameOuter.Content = stackMain;
                // The finished card becomes the cell's view only after its whole tree is built.
                viewCell.View = frameOuter;
                return viewCell;
            });
        }

        ///<summary>Builds one grid cell with a header label and a bound value label.</summary>
        private static Frame CreateDetailFrame(int column, Thickness margin, string header, string bindingPath)
        {
            Frame frame = new Frame();
            Grid.SetRow(frame, 0);
            Grid.SetColumn(frame, column);
            // The margin is applied to the white inner stack rather than to this frame, so the
            // stack is inset inside the styled frame.
            frame.Style = GetResource<Style>("GridFrame");
            StackLayout stack = new StackLayout();
            stack.BackgroundColor = Color.White;
            stack.Margin = margin;
            stack.Padding = new Thickness(0);
            Label labelHeader = new Label();
            // The header text is a fixed string and only the value label below is bound.
            labelHeader.Text = header;
            labelHeader.Style = GetResource<Style>("GridHeaderLabel");
            stack.Children.Add(labelHeader);
            Label labelValue = new Label();
            labelValue.SetBinding(Label.TextProperty, new Binding(bindingPath));
            labelValue.TextColor = GetResource<Color>("colorLabel");
            labelValue.Padding = new Thickness(3);
            stack.Children.Add(labelValue);
            frame.Content = stack;
            return frame;
        }

        /// <summary>
        /// GetResource returns the default of T when no application is running or the key is
        /// absent: 0f for "cornerRadius" and null for a Style, which leaves the control with no
        /// style. The cast is an unboxing cast for value types, so a stored value of a different
        /// type, such as a double read as float, throws InvalidCastException.
        /// </summary>
        private static T GetResource<T>(string key)
        {
            object value;
            // Application.Current is checked first because the template may be built when no
            // application instance is set.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return (T)value;
            }
            return default(T);
        }
    }
}
