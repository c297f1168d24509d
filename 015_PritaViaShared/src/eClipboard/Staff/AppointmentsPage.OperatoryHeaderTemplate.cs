/*
 * Builds the data templates AppointmentsPage uses for operatory headers, time-slot column headers
 * and the left-hand hour column. Each template is a factory that runs once per item, so each
 * control it makes gets its own bindings to that item's binding context. Two templates reach past
 * the item to the enclosing AppointmentsPage through ancestor bindings, so those bindings resolve
 * only when the template is created inside that page.
 */
using Newtonsoft.Json.Linq;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPage : PageBase
	{
		DataTemplate DefaultLayout = new DataTemplate(() =>
		{
			var root = new Frame
			{
				CornerRadius = 5,
				Padding = new Thickness(0),
				BorderColor = Color.Black,
				Margin = new Thickness(0, 3, 0, 3),
				HasShadow = false
			};
			var stackLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				WidthRequest = 150,
				MinimumWidthRequest = 150
			};
			var OperatoryLbl = new Label
			{
				TextColor = (Color)Application.Current.Resources["colorLabelDark"],
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(30, 0, 0, 0),
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
			};
			OperatoryLbl.SetBinding(Label.TextProperty, new Binding("OpName"));
			stackLayout.Children.Add(OperatoryLbl);
			var operatoryViewImage = new ImageButton
			{
				Source = (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = "PritaVia.Base.Resources.ic_assignment_black.png" }).ProvideValue(null),
				WidthRequest = 25,
				Margin = new Thickness(0, 0, 5, 0),
				Padding = new Thickness(2),
				BackgroundColor = Color.Transparent
			};
			// The command comes from the page's BindingContext, not from the item, because the
			// path goes through BindingContext on the AppointmentsPage found as an ancestor.
			operatoryViewImage.SetBinding(ImageButton.CommandProperty, new Binding("BindingContext.OpenOperatorySummary", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AppointmentsPage))));
			// The "." path passes the whole bound item, so the command gets the header's data
			// object rather than only its name.
			operatoryViewImage.SetBinding(ImageButton.CommandParameterProperty, new Binding("."));
			stackLayout.Children.Add(operatoryViewImage);
			root.Content = stackLayout;
			return root;
		});

		DataTemplate apptColumnHeaderTemplate = new DataTemplate(() =>
		{
			var root = new AppointmentTimeSlotItem();
			// Unlike the command binding above, this path reads HourHeight from the page object
			// itself, not from its BindingContext.
			root.SetBinding(AppointmentTimeSlotItem.HourHeightProperty, new Binding("HourHeight", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestor, typeof(AppointmentsPage))));
			root.HeightRequest = 50;
			return root;
		});

		DataTemplate leftHandColumnDataTemplate = new DataTemplate(() =>
		{
			var apptVerticalLabel = new Label
			{
				VerticalOptions = LayoutOptions.End,
				HeightRequest = 69.25,
				VerticalTextAlignment = TextAlignment.Start
			};
			apptVerticalLabel.SetBinding(Label.TextProperty, new Binding("HourText"));
			return apptVerticalLabel;
		});
	}
}
