/*
 * Builds the view's compiled XAML content and then prepares the row template stored in
 * ___template_maker_rx__template. Each row is a one-row grid with a date in a 125-wide column and
 * drug text filling the remaining width. Colors and the date converter are looked up in
 * Application.Current.Resources each time a row is built, so those keys must exist by then.
 */
using PritaVia.Base;
using System;
using WeldaNex;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientView : ContentViewBase
	{
		public PatientView ()
		{
			InitializeComponent ();

			// The factory runs once per displayed item, so each row gets its own Grid and labels,
			// and bindings resolve against that item's BindingContext.
			___template_maker_rx__template = new DataTemplate(() => {
				Grid rx_item = new Grid();
				rx_item.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// The fixed width keeps dates lined up across rows, while the Star column takes
				// whatever width is left.
				rx_item.ColumnDefinitions.Add(new ColumnDefinition { Width = 125 });
				rx_item.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				Label lbl_date_hist = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					TextColor = (Color)Application.Current.Resources["colorLabelDark"],
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
				};
				Grid.SetRow(lbl_date_hist, 0);
				Grid.SetColumn(lbl_date_hist, 0);
				// RxDateStart goes through ToShortDateConverter before display.
				lbl_date_hist.SetBinding(Label.TextProperty,
					new Binding("RxDateStart", converter: (IValueConverter)Application.Current.Resources["ToShortDateConverter"]));
				rx_item.Children.Add(lbl_date_hist);

				Label lblDrugInfo = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
					TextColor = (Color)Application.Current.Resources["colorLabelDark"],
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Center,
				};
				Grid.SetRow(lblDrugInfo, 0);
				Grid.SetColumn(lblDrugInfo, 1);
				// The three spans join bound values with a literal comma, so DrugName
				// "Amoxicillin" and DispenseAmount 30 show as "Amoxicillin, 30".
				FormattedString lblDrugInfoFormattedText = new FormattedString();

				Span lblDrugInfo_initialSpan = new Span { TextColor = (Color)Application.Current.Resources["colorLabelDark"] };
				lblDrugInfo_initialSpan.SetBinding(Span.TextProperty, new Binding(path: "DrugName"));
				lblDrugInfoFormattedText.Spans.Add(lblDrugInfo_initialSpan);

				Span lblDrugInfo_comma_span = new Span { TextColor = (Color)Application.Current.Resources["colorLabelDark"], Text = ", " };
				lblDrugInfoFormattedText.Spans.Add(lblDrugInfo_comma_span);

				Span lblDrugInfo_amount_span = new Span { TextColor = (Color)Application.Current.Resources["colorLabelDark"] };
				lblDrugInfo_amount_span.SetBinding(Span.TextProperty, new Binding(path: "DispenseAmount"));
				lblDrugInfoFormattedText.Spans.Add(lblDrugInfo_amount_span);

				// Setting FormattedText rather than Text is what lets the per-span bindings drive
				// the label.
				lblDrugInfo.SetValue(Label.FormattedTextProperty, lblDrugInfoFormattedText);
				rx_item.Children.Add(lblDrugInfo);

				return rx_item;
			});
		}
	}
}
