/*
 * Builds a one-row Xamarin.Forms grid that shows a procedure's fields: a read-only checkbox, seven
 * bound labels and a formatted fee. The grid sets no binding source, so the checkbox and labels
 * resolve their paths against whatever BindingContext the grid is given. Converters are found by
 * key, first in the page's resources and then in the application's.
 */
using Xamarin.Forms;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
	public partial class AppointmentViewPage : PageBase
	{
		/* Methods */
		private View AptCollapseButtonTemplate()
		{
			var apt = new Grid { HorizontalOptions = LayoutOptions.End };

			/* Header */
			apt.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
			apt.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
			apt.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
			apt.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
			apt.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
			apt.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
			apt.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("5*") });
			apt.ColumnDefinitions.Add(new ColumnDefinition() { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

			// The checkbox is disabled, so it only displays the binding. Its checked state comes
			// from the EnumIsEqualConverter resource, which is given IsOnSetApt and the parameter
			// "Yes".
			var isOnSetApt = new CheckBox() { IsEnabled = false };
			isOnSetApt.SetBinding(CheckBox.IsCheckedProperty, new Binding("IsOnSetApt", converter: GetConverter("EnumIsEqualConverter"), converterParameter: "Yes"));
			apt.Children.Add(isOnSetApt, 0, 0);
			// The column indexes 1 to 7 match the column definitions above. Row 0 is the only row.
			apt.Children.Add(CreateBoundLabel("ProcStatus"), 1, 0);
			apt.Children.Add(CreateBoundLabel("PriorityDefName"), 2, 0);
			apt.Children.Add(CreateBoundLabel("ToothNum"), 3, 0);
			apt.Children.Add(CreateBoundLabel("Surf"), 4, 0);
			apt.Children.Add(CreateBoundLabel("ProcCode"), 5, 0);
			apt.Children.Add(CreateBoundLabel("Description"), 6, 0);
			apt.Children.Add(CreateBoundLabel("ProcFee", GetConverter("CurrencyFormat")), 7, 0);

			return apt;
		}

		/// <summary>
		/// With no converter, the label shows the bound value as it is.
		/// </summary>
		private static Label CreateBoundLabel(string path, IValueConverter converter = null)
		{
			var label = new Label();
			label.SetBinding(Label.TextProperty, new Binding(path, converter: converter));
			return label;
		}

		/// <summary>
		/// Page resources win over application resources that have the same key. A value that is
		/// not an IValueConverter fails the cast and throws.
		/// </summary>
		private IValueConverter GetConverter(string key)
		{
			if (Resources.TryGetValue(key, out object value))
				return (IValueConverter)value;
			return (IValueConverter)Application.Current.Resources[key];
		}
	}
}
