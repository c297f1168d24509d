/*
 * Builds the row template for the payment plan schedule: a fixed-height ViewCell wrapping a
 * six-column grid of labels. Each label is bound to one property of the row's PayPlanChargeX item,
 * so the same template renders every charge in the schedule.
 */
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    public partial class PaymentPlanModuleSchedulePage : PageBase
    {
        /// <summary>
        /// Returns a freshly built cell on every call, so no label or grid is shared between rows.
        /// Each row's values come only from its own binding context.
        /// </summary>
        private object LoadDataTemplate()
        {
            // The fixed 25-unit height caps every row, so the label text has to fit on a single
            // line at the default font size.
            ViewCell viewCell = new ViewCell { Height = 25 };

            // The grid's dark background combined with white labels and 2 units of column spacing
            // makes the gaps show as thin dark divider lines. The 3-unit side margins do the same
            // at the row edges. The six equal star columns each take one sixth of the remaining
            // width.
            Grid grid = new Grid
            {
                Padding = 0,
                ColumnSpacing = 2,
                Margin = new Thickness(3, 0, 3, 0),
                BackgroundColor = Color.DarkSlateGray,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                }
            };

            Label chargeDateLabel = new Label { BackgroundColor = Color.White };
            Grid.SetColumn(chargeDateLabel, 0);
            // The binding path comes from nameof, so renaming the property keeps the path in step.
            // The date is bound as an already formatted string, with no stringFormat and the
            // default alignment.
            chargeDateLabel.SetBinding(Label.TextProperty, new Binding(nameof(PayPlanChargeX.ChargeDateDisplayString)));
            grid.Children.Add(chargeDateLabel);

            Label principalLabel = new Label
            {
                BackgroundColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetColumn(principalLabel, 1);
            // The "{0:C}" format renders the value as currency in the current culture; for
            // example, 1234.5 shows as $1,234.50 under en-US.
            principalLabel.SetBinding(Label.TextProperty, new Binding(nameof(PayPlanChargeX.Principal), stringFormat: "{0:C}"));
            grid.Children.Add(principalLabel);

            Label interestLabel = new Label
            {
                BackgroundColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetColumn(interestLabel, 2);
            interestLabel.SetBinding(Label.TextProperty, new Binding(nameof(PayPlanChargeX.Interest), stringFormat: "{0:C}"));
            grid.Children.Add(interestLabel);

            Label dueLabel = new Label
            {
                BackgroundColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetColumn(dueLabel, 3);
            // Unlike the other amount columns, Due binds a display string and applies no currency
            // format.
            dueLabel.SetBinding(Label.TextProperty, new Binding(nameof(PayPlanChargeX.DueDisplayString)));
            grid.Children.Add(dueLabel);

            Label paymentLabel = new Label
            {
                BackgroundColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetColumn(paymentLabel, 4);
            paymentLabel.SetBinding(Label.TextProperty, new Binding(nameof(PayPlanChargeX.Payment), stringFormat: "{0:C}"));
            grid.Children.Add(paymentLabel);

            Label balanceLabel = new Label
            {
                BackgroundColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetColumn(balanceLabel, 5);
            balanceLabel.SetBinding(Label.TextProperty, new Binding(nameof(PayPlanChargeX.Balance), stringFormat: "{0:C}"));
            grid.Children.Add(balanceLabel);


            // The grid becomes the cell's only view.
            viewCell.View = grid;

            return viewCell;
        }
    }
}
