/*
 * Code-behind for a staff appointments page. Bindable sizing properties feed the operatory column
 * templates, and a tap on the page scrolls the operatory list back to its start. A date picker
 * change posts a ViewDateChanged event carrying the hour of day, the same key the constructor
 * listens on. The back button always ends at the root, reopening the Appointments modal unless
 * that screen sits directly below.
 */
using System;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using PritaVia.Shared.ViewModels;
using WeldaNex;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {	
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPage : PageBase {
		public static readonly BindableProperty OpWidthProperty = BindableProperty.Create("OpWidth", typeof(double), typeof(AppointmentsPage), 200.0);

		public static readonly BindableProperty HourHeightProperty = BindableProperty.Create("HourHeight", typeof(double), typeof(AppointmentsPage), 70.0);

		/// <summary>
		/// The default of 1680 equals 24 times the HourHeight default of 70, but the two are
		/// separate properties, so changing one leaves the other unchanged.
		/// </summary>
		public static readonly BindableProperty TotalHeightProperty = BindableProperty.Create("TotalHeight", typeof(double), typeof(AppointmentsPage), 1680.0);

		public AppointmentsPage() {

			InitializeComponent();
			var tapGest=new TapGestureRecognizer();
			tapGest.Tapped+=tappedGest;
			apptPage.GestureRecognizers.Add(tapGest);
			ListenTo(Constants.ViewDateChanged, scrollViewChanged);
			_datePicker.OnDateChanged=dateChanged;
			var hourBar=new PritaViaHourBar();

			ScreenService.Snackbar("adding hour bar.  Density " + DeviceDisplay.MainDisplayInfo.Density);
		}

		///<summary>Template for one operatory column. Sizes and drag and drop commands are bound to the page.</summary>
		private DataTemplate createOperatoryTemplate() {
			// Each call of the factory builds a new Operatory, and its bindings use apptPage as
			// their source, so later changes to HourHeight, TotalHeight or the view model commands
			// reach every column.
			return new DataTemplate(() => {
				var operatory=new Operatory();
				operatory.WidthRequest=150;
				operatory.HorizontalOptions=LayoutOptions.FillAndExpand;
				operatory.SetBinding(Operatory.HourHeightProperty,new Binding("HourHeight",source:apptPage));
				operatory.SetBinding(Operatory.AppointmentDropCommandProperty,new Binding("BindingContext.AppointmentDropCommand",source:apptPage));
				operatory.SetBinding(Operatory.AppointmentDragStartCommandProperty,new Binding("BindingContext.AppointmentDragStartCommand",source:apptPage));
				operatory.SetBinding(Operatory.AppointmentDragCompletedCommandProperty,new Binding("BindingContext.AppointmentDragCompletedCommand",source:apptPage));
				operatory.SetBinding(VisualElement.HeightRequestProperty,new Binding("TotalHeight",source:apptPage));
				return operatory;
			});
		}

		/// <summary>
		/// This expects listOps to sit inside a ListView and to have at least one child.
		/// </summary>
		private void tappedGest(Object sender,EventArgs e) {
			((ListView)listOps.Parent).ScrollTo(listOps.Children[0],ScrollToPosition.Start,true);
		}

		protected override bool OnBackButtonPressed() {
			base.OnBackButtonPressed();
			var pages=Navigation.NavigationStack;
			// Indexing at Count-2 needs at least two pages on the stack.
			if(!(pages[pages.Count-2] is Appointments)) {
				ScreenService.NavigatePopToRoot();
				ScreenService.NavigatePush(ScreenService.Screens.Staff.Appointments.Modal);
			}
			else {
				ScreenService.NavigatePopToRoot();
			}
			// Returning true marks the back press as handled, so the default pop does not also
			// run.
			return true;
		}

		private void dateChanged(DateTime value) {
			// Only the time of day is sent, as fractional hours, so 14:30 gives 14.5 and the date
			// is dropped.
			PostEvent(Constants.ViewDateChanged,value.TimeOfDay.TotalHours);
		}

		private void scrollViewChanged(double offset) {
		}
	}
}
