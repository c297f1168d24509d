/*
 * Builds, in code, one tooth cell for a control template: a fixed black-bordered square with a
 * centered tooth-number label. Its bindings are template bindings, so they resolve through the
 * templated parent that hosts this view.
 */
using PritaVia.Shared.Helpers.Permissions;
using WeldaNex.LorraRen;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
    public partial class PerioEntrySliderView : ContentViewBase
    {
        ///<summary>Builds the templated tooth cell: a bordered square showing the tooth number that selects the tooth when tapped.</summary>
        private static View CreateToothTemplate() {
            StackLayout stackLayout = new StackLayout();
            Frame frame = new Frame {
                Padding = new Thickness(0),
                HasShadow = false,
                BorderColor = Color.Black,
                CornerRadius = 0,
                WidthRequest = 36,
                HeightRequest = 36,
            };
            // The fill colour is read from the templated parent's BindingContext, so each cell
            // follows its own item's CellBackgroundColor.
            frame.SetBinding(VisualElement.BackgroundColorProperty, new TemplateBinding("BindingContext.CellBackgroundColor"));
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            // The command is taken one level up, from Parent's BindingContext, while the parameter
            // passes the cell's own context, so a tap hands that item to the shared select
            // command.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new TemplateBinding("Parent.BindingContext.SelectToothCommand"));
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new TemplateBinding("BindingContext"));
            frame.GestureRecognizers.Add(tapGestureRecognizer);
            Label label = new Label {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Black,
            };
            label.SetBinding(Label.TextProperty, new TemplateBinding("BindingContext.ToothNum"));
            frame.Content = label;
            // The StackLayout wrapping the frame is returned as the template's root.
            stackLayout.Children.Add(frame);
            return stackLayout;
        }
    }
}
