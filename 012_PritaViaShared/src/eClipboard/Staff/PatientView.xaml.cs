/*
 * Builds, in code, the row layout used for appointment items in this staff patient view, and
 * resolves its colors and converter by key. The template's factory calls FindResourceValue each
 * time it creates a row, so colorLabelDark and ApptDateTimeConverter are looked up in the view's
 * resources first and the application's resources second.
 */
using PritaVia.Base;
using PritaVia.Base.Util;
using WeldaNex;
using WeldaNex.QuickPayDX;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[XamlFilePath("Pages\\Staff\\PatientView\\PatientView.xaml")]
	public partial class PatientView : ContentViewBase {

		///<summary>Row layout for one appointment: the date and time on the left, the procedures and the note on the right.</summary>
		private DataTemplate CreateAppointmentTemplate() {
			// The factory runs once per row created, so every row gets its own controls and
			// repeats the resource lookups.
			return new DataTemplate(() => {
				Grid grid=new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
				// The left column has a fixed 125 units for the date and time, and the right
				// column takes the remaining width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=new GridLength(125) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
				// colorLabelDark must resolve, because unboxing a null result into Color throws.
				Label labelDateTime=new Label {
					TextColor=(Color)FindResourceValue("colorLabelDark"),
					FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
					VerticalOptions=LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment=TextAlignment.Start,
					VerticalTextAlignment=TextAlignment.Center,
				};
				// Path "." binds the whole appointment item, and the converter turns it into the
				// date and time text.
				labelDateTime.SetBinding(Label.TextProperty,new Binding(".",converter:(IValueConverter)FindResourceValue("ApptDateTimeConverter")));
				Grid.SetRow(labelDateTime,0);
				Grid.SetColumn(labelDateTime,0);
				grid.Children.Add(labelDateTime);
				FormattedString formattedString=new FormattedString();
				Span spanProcedures=new Span();
				spanProcedures.SetBinding(Span.TextProperty,"ProcedureDescription");
				formattedString.Spans.Add(spanProcedures);
				// The newline span keeps the note on its own line under the procedures, even when
				// either bound value is empty.
				formattedString.Spans.Add(new Span { Text="\n" });
				Span spanNote=new Span();
				spanNote.SetBinding(Span.TextProperty,"Note");
				formattedString.Spans.Add(spanNote);
				Label labelDetails=new Label {
					FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label)),
					VerticalOptions=LayoutOptions.CenterAndExpand,
					HorizontalTextAlignment=TextAlignment.Start,
					TextColor=(Color)FindResourceValue("colorLabelDark"),
					VerticalTextAlignment=TextAlignment.Center,
					FormattedText=formattedString,
				};
				Grid.SetRow(labelDetails,0);
				Grid.SetColumn(labelDetails,1);
				grid.Children.Add(labelDetails);
				return grid;
			});
		}

		///<summary>Looks up a resource by key in this view's resources, then in the application's resources.</summary>
		private object FindResourceValue(string key) {
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			if(Application.Current?.Resources!=null && Application.Current.Resources.TryGetValue(key,out value)) {
				return value;
			}
			// A key missing from both places gives null, which callers cast directly.
			return null;
		}
	}
}
