/*
 * Builds the item views for the appointments page in code, as Xamarin.Forms data templates for
 * operatory headers, appointment time slots and hour labels. Most bindings read from the item each
 * view is created for, while the summary command and the slot hour height bind to this page
 * instead. Colors come from FindResource, which checks the page's resources before the
 * application's.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base.Models;
using PritaVia.Base.eClipboard.Staff.WaitingRoom;
using FFImageLoading.Transformations;
using WeldaNex;
using PritaVia.Base.Controller;
using PritaVia.Shared.Controls;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPage : PageBase
	{
		///<summary>Header card for one operatory: its name and a button that opens the operatory summary.</summary>
		private DataTemplate CreateOperatoryHeaderTemplate()
		{
			// The factory runs once for each item displayed, so every item gets its own Frame and
			// child views.
			return new DataTemplate(() =>
			{
				Frame frame=new Frame();
				frame.CornerRadius=5f;
				frame.Padding=new Thickness(0);
				frame.BorderColor=Color.Black;
				frame.Margin=new Thickness(0,3,0,3);
				frame.HasShadow=false;
				StackLayout stackLayout=new StackLayout();
				stackLayout.Orientation=StackOrientation.Horizontal;
				stackLayout.WidthRequest=150;
				stackLayout.MinimumWidthRequest=150;
				Label labelOpName=new Label();
				labelOpName.SetBinding(Label.TextProperty,"OpName");
				labelOpName.Margin=new Thickness(30,0,0,0);
				// The color is looked up once, when the view is built, so a later change to the
				// resource does not reach existing headers.
				labelOpName.TextColor=(Color)FindResource("colorLabelDark");
				labelOpName.HorizontalOptions=LayoutOptions.CenterAndExpand;
				labelOpName.VerticalTextAlignment=TextAlignment.Center;
				labelOpName.VerticalOptions=LayoutOptions.CenterAndExpand;
				labelOpName.HorizontalTextAlignment=TextAlignment.Center;
				labelOpName.FontSize=Device.GetNamedSize(NamedSize.Medium,typeof(Label));
				stackLayout.Children.Add(labelOpName);
				ImageButton buttonSummary=new ImageButton();
				buttonSummary.Source=(ImageSource)((IMarkupExtension)new ImageResourceExtension { Source="PritaVia.Base.Resources.ic_assignment_black.png" }).ProvideValue(null);
				// The command is found through the page's BindingContext rather than the item's,
				// and the "." binding on the next line passes the operatory item itself as the
				// parameter.
				buttonSummary.SetBinding(ImageButton.CommandProperty,new Binding("BindingContext.OpenOperatorySummary",source:this));
				buttonSummary.SetBinding(ImageButton.CommandParameterProperty,".");
				buttonSummary.WidthRequest=25;
				buttonSummary.Margin=new Thickness(0,0,5,0);
				buttonSummary.Padding=new Thickness(2);
				buttonSummary.BackgroundColor=Color.Transparent;
				stackLayout.Children.Add(buttonSummary);
				frame.Content=stackLayout;
				return frame;
			});
		}

		///<summary>One appointment time slot row, sized by the page's hour height.</summary>
		private DataTemplate CreateTimeSlotTemplate()
		{
			return new DataTemplate(() =>
			{
				AppointmentTimeSlotItem timeSlotItem=new AppointmentTimeSlotItem();
				// Binding to the page means every slot follows the page's HourHeight value.
				timeSlotItem.SetBinding(AppointmentTimeSlotItem.HourHeightProperty,new Binding("HourHeight",source:this));
				timeSlotItem.HeightRequest=50;
				return timeSlotItem;
			});
		}

		///<summary>Hour label for the time column.</summary>
		private DataTemplate CreateHourTemplate()
		{
			return new DataTemplate(() =>
			{
				Label labelHour=new Label();
				labelHour.SetBinding(Label.TextProperty,"HourText");
				labelHour.VerticalOptions=LayoutOptions.End;
				labelHour.HeightRequest=69.25;
				labelHour.VerticalTextAlignment=TextAlignment.Start;
				return labelHour;
			});
		}

		///<summary>Looks up a resource on this page first, then in the application resources.</summary>
		private object FindResource(string key)
		{
			// A null Resources dictionary falls through to the application lookup instead of
			// failing here.
			if(Resources!=null && Resources.TryGetValue(key,out object value)) {
				return value;
			}
			// The ResourceDictionary indexer throws KeyNotFoundException when the key is in
			// neither dictionary.
			return Application.Current.Resources[key];
		}
	}
}
