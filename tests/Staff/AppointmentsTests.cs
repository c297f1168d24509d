/*
 * Opens the staff app's Appointments page on the demo data and drives it through the text screen
 * by tapping, typing and dragging on the rendered lines. MainLoop.Pump runs after each action so
 * the page can react before the next render, and each Find follows a Render so its line numbers
 * match the screen as last shown. The tests cover the tablet's day grid, the phone's one-operatory
 * view with its preview popup, the pinboard, editing and saving in the appointment view, and
 * booking a new appointment from an empty slot. A last test opens the eClipboard clinical page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.Controls;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Staff;
using Rg.Plugins.Popup.Services;
using RenneRen;
using Xamarin.Forms;
using Tests.ODMobile;
using Xunit;

namespace Tests.Staff {
	public class AppointmentsTests {
		///<summary>The Appointments tab as the staff sign-in shows it, on a tablet or a phone.</summary>
		private static AppointmentsVM OpenAppointments(TargetIdiom idiom) {
			StaffApp.Start();
			// The idiom is set after the app starts and before the page is built, so the page is
			// built for a tablet or a phone.
			Device.SetIdiom(idiom);
			AppointmentsPage page=new AppointmentsPage();
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(page));
			return (AppointmentsVM)page.BindingContext;
		}

		private static int CountAppts(AppointmentsVM vm) {
			// Counts the appointment slots of all the operatories shown.
			return vm.ListOperatories.Sum(x => TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(x.ListTimeSlots).Count);
		}

		[Fact]
		public void Appointments_ShowTheDayByOperatoryAndHour_AndTheDatePickerPicksAnotherDay() {
			AppointmentsVM vm=OpenAppointments(TargetIdiom.Tablet);
			// The test expects the demo's default view to show these four operatories, in this
			// order.
			Assert.Equal(new[] { "Op 1","Op 4","Op 7","Op 10" },vm.ListOperatories.Select(x => x.OpName));
			//The demo's appointments (one an hour, each in an operatory of the clinic) that are in these operatories, each in its own.
			Assert.NotEqual(0,CountAppts(vm));
			Assert.All(vm.ListOperatories,x => Assert.All(TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(x.ListTimeSlots),
				y => Assert.Equal(x.Operatory.OperatoryNum,y.ApptCur.OperatoryNum)));
			// ListHours runs from midnight, so index 0 is 12am, index 12 is 12pm and index 23 is
			// 11pm.
			Assert.Equal(new[] { "12am","1am","11am","12pm","11pm" },new[] { 0,1,11,12,23 }.Select(x => vm.ListHours[x].HourText));
			var screen=new Platform.Screen();
			screen.Render();
			// The calendar icon opens the date picker.
			Assert.True(screen.Tap(screen.Find("calendar_day_solid")));
			Platform.MainLoop.Pump();
			Assert.True(vm.IsDatePickerShowing);
			screen.Render();
			DateTime date=DateTime.Today.AddDays(7);
			// Typing a short date into the date field picks that day: the view model's day changes
			// and the picker closes.
			Assert.True(screen.Type(screen.Find("[date]"),date.ToString("d")));
			Platform.MainLoop.Pump();
			Assert.Equal(date,vm.DateCur);
			Assert.False(vm.IsDatePickerShowing);
			// The page shows the picked day in MM/dd/yyyy form.
			Assert.Contains(date.ToString("MM/dd/yyyy"),screen.Render());
		}

		[Fact]
		public void MobileOperatoryView_StepsThroughTheOperatories_AndThePreviewListsOnesDay() {
			AppointmentsVM vm=OpenAppointments(TargetIdiom.Phone);
			var screen=new Platform.Screen();
			// On a phone one operatory shows at a time, starting with the first in the list.
			Assert.Contains("Op 1",screen.Render());
			// The right arrow steps to the next operatory in the list, from Op 1 to Op 4.
			screen.Tap(screen.Find("arrow_right_solid"));
			Platform.MainLoop.Pump();
			Assert.Equal("Op 4",vm.SelectedOperatory.OpName);
			screen.Render();
			screen.Tap(screen.Find("clipboard_list_solid"));
			Platform.MainLoop.Pump();
			// The preview is the popup on top of the stack.
			OperatoryPreviewVM vmPreview=(OperatoryPreviewVM)PopupNavigation.Instance.PopupStack.Last().BindingContext;
			Assert.Equal("Op 4",vmPreview.OperatoryVM.OpName);
			// Each appointment of the selected operatory shows as one "[row]" line in the preview.
			Assert.Equal(TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(vm.SelectedOperatory.ListTimeSlots).Count,
				screen.Render().Split('\n').Count(x => x.Contains("[row]")));
			//A day of the preview's calendar shows that day.
			DateTime date=new DateTime(vm.DateCur.Year,vm.DateCur.Month,vm.DateCur.Day==1 ? 2 : 1);
			Assert.True(screen.Tap(screen.Find($"[button] {date.Day}")));
			Platform.MainLoop.Pump();
			Assert.Equal(date,vm.DateCur);
			screen.Render();
			// The xmark closes the preview, leaving no popups.
			screen.Tap(screen.Find("xmark_solid"));
			Platform.MainLoop.Pump();
			Assert.Empty(PopupNavigation.Instance.PopupStack);
		}

		[Fact]
		public void Pinboard_HoldsTheAppointmentsDroppedOnIt_UntilCleared() {
			AppointmentsVM vm=OpenAppointments(TargetIdiom.Tablet);
			// The pin button is hidden until an appointment is being dragged.
			Assert.False(vm.IsPinBoardButtonVisible);
			//An appointment dragged onto the pin button (shown while dragging) twice is pinned once.
			AppointmentTimeSlot slot=vm.ListOperatories.SelectMany(x => TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(x.ListTimeSlots)).First();
			var screen=new Platform.Screen();
			for(int i=0;i<2;i++) {
				screen.Render();
				// Each drag starts on the line that shows the appointment's first display item and
				// drops on the thumbtack.
				Assert.True(screen.Drag(screen.Find(slot.ApptCur.ListApptViewDisplayItems[0]),"thumbtack_solid"));
				Platform.MainLoop.Pump();
			}
			Assert.Single(vm.PinboardAppointments);
			// Once the drop is done the page no longer counts as dragging.
			Assert.False(vm.IsApptDragging);
			screen.Render();
			// Tapping the thumbtack opens the pinboard, and Clear then empties and hides it.
			Assert.True(screen.Tap(screen.Find("thumbtack_solid")));
			Platform.MainLoop.Pump();
			Assert.True(vm.IsPinboardVisible);
			screen.Render();
			Assert.True(screen.Tap(screen.Find("[button] Clear")));
			Platform.MainLoop.Pump();
			Assert.Empty(vm.PinboardAppointments);
			Assert.False(vm.IsPinboardVisible);
		}
	
		[Fact]
		public void AppointmentView_OpensFromTheDay_RefusesAWrongLength_AndSavesANewOne() {
			AppointmentsVM vm=OpenAppointments(TargetIdiom.Tablet);
			AppointmentTimeSlot slot=vm.ListOperatories.SelectMany(x => TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(x.ListTimeSlots)).First();
			var screen=new Platform.Screen();
			screen.Render();
			// Tapping the line of the appointment's first display item opens its view on top of
			// the navigation stack.
			Assert.True(screen.Tap(screen.Find(slot.ApptCur.ListApptViewDisplayItems[0])));
			Platform.MainLoop.Pump();
			AppointmentViewPage page=Assert.IsType<AppointmentViewPage>(NavigationManager.Inst.GetTopPage());
			AppointmentViewVM vmView=(AppointmentViewVM)page.BindingContext;
			Assert.Equal(slot.ApptCur.AptNum,vmView.Appointment.AptNum);
			// The test expects the first demo appointment to belong to John Smith.
			Assert.Contains("Smith, John",screen.Render());
			screen.Tap(screen.Find("[button] Edit"));
			Platform.MainLoop.Pump();
			Assert.True(vmView.IsEditing);
			screen.Render();
			screen.Type(screen.Find("[entry]"),"400");//Longer than the longest appointment.
			screen.Tap(screen.Find("[button] Save"));
			Platform.MainLoop.Pump();
			// The save is refused and a message is shown.
			Assert.Contains("Invalid appointment length.",screen.Render());
			// Back dismisses the message and leaves the view in edit mode, so a new length can be
			// typed.
			screen.Back();
			Platform.MainLoop.Pump();
			Assert.True(vmView.IsEditing);
			screen.Render();
			screen.Type(screen.Find("[entry]"),"90");
			screen.Tap(screen.Find("[button] Save"));
			Platform.MainLoop.Pump();
			Assert.False(vmView.IsEditing);
			// Reads the saved appointment back from the appointments service: 90 minutes at five
			// minutes per character is an 18-character pattern.
			Assert.Equal(90,ODMobileApp.Run(Injection.Resolve<IAppointments>().GetAppt(slot.ApptCur.AptNum,0)).Item1.Pattern.Length*5);
		}
	
		[Fact]
		public void AppointmentView_TheDemosNewAppointmentForJohnSmith_ShowsInItsSlot_ATypeSetsItsLength_AndItsPickedConfirmationShowsOnReopening() {
			AppointmentsVM vm=OpenAppointments(TargetIdiom.Tablet);
			//A type whose pattern is 45 minutes long (the demo's have none).
			Injection.ResolveCache<AppointmentTypeCache>().Sync(new SignalX { SignalType=SignalType.AppointmentType,ListPrimaryKeys=new List<long> { 1 },TimeRefreshed=DateTime.Now,
				ListTags=new List<XamModel> { new AppointmentTypeX { AppointmentTypeNum=1,AppointmentTypeName="Prophy",Pattern="/XXXXXXX/" } } });
			var screen=new Platform.Screen();
			screen.Render();
			// Tapping an empty slot, then the first line of the screen it brings up, opens a new
			// appointment view.
			screen.Tap(screen.Find("[EmptyTimeSlotItem]"));
			Platform.MainLoop.Pump();
			screen.Render();
			screen.Tap(1);
			Platform.MainLoop.Pump();
			AppointmentViewVM vmView=(AppointmentViewVM)NavigationManager.Inst.GetTopPage().BindingContext;
			// From here on TapWhenShown and TypeWhenShown wait up to 15 seconds for each line to
			// show before acting on it.
			screen.TapWhenShown("[button] Select Patient");
			screen.TypeWhenShown("[search]","smith");
			screen.TapWhenShown("Smith, John");
			screen.TypeWhenShown("[picker] Provider","WALSH");
			Assert.Contains("[entry] : 45",screen.TypeWhenShown("[picker] Type","Prophy"));
			screen.TapWhenShown("[button] Save");
			// Once saved, the appointment is no longer new.
			Assert.False(vmView.IsNewAppointment);
			//The schedule shows it in the operatory and at the time of the slot.
			screen.Back();
			Platform.MainLoop.Pump();
			AppointmentX apt=vm.ListOperatories.SelectMany(x => TimeSlotBindable.GetAllAppointmentTimeSlotsFromList(x.ListTimeSlots)).Select(x => x.ApptCur)
				.Single(x => x.AptNum==vmView.Appointment.AptNum);
			// The test expects the slot's operatory and time, patient 1 and provider 2 from the
			// picks above, and the type's 45 minutes.
			Assert.Equal((vmView.Appointment.OperatoryNum,vmView.Appointment.AptDateTime,1L,2L,45),(apt.OperatoryNum,apt.AptDateTime,apt.PatNum,apt.ProvNum,apt.AppointmentDuration));
			//A confirmation picked and saved shows on reopening, with the provider and type.
			screen.Render();
			screen.TapWhenShown("Smith, John");
			screen.TapWhenShown("[button] Edit");
			screen.TypeWhenShown("[picker] Confirmed","Called");
			screen.TapWhenShown("[button] Save");
			screen.Back();
			Platform.MainLoop.Pump();
			// When reopened, the view is read-only and shows each picker disabled with its saved
			// value.
			string shown=screen.TapWhenShown("Smith, John");
			Assert.Contains("[picker disabled] Confirmed: Called",shown);
			Assert.Contains("[picker disabled] Provider: WALSH",shown);
			Assert.Contains("[picker disabled] Type: Prophy",shown);
		}

		[Fact]
		public void EClipboardAppointments_StepTheDay_AndAnAppointmentViewShowsItsOperatories() {
			StaffApp.Start();
			// The app target is switched to the clinical app for this test.
			PersistentProperties.AppCur=AlvoNorTarget.eClipboardClinical;
			//As the clinician home of the clinical app opens it.
			AppointmentsPageEClipboard page=new AppointmentsPageEClipboard { IsClinical=true };
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(page));
			AppointmentsVM vm=(AppointmentsVM)page.BindingContext;
			DateTime date=vm.DateCur;
			var screen=new Platform.Screen();
			Assert.Contains($"[toolbar] {date:MM/dd/yyyy}",screen.Render());
			//The toolbar: back a day, the day, on a day, appointment views, refresh (icons without text).
			int lineDate=screen.Find($"[toolbar] {date:MM/dd/yyyy}");
			// The line after the date steps on a day, and the line after that opens the list of
			// appointment views.
			screen.Tap(lineDate+1);
			Platform.MainLoop.Pump();
			Assert.Equal(date.AddDays(1),vm.DateCur);
			Assert.Contains($"[toolbar] {date.AddDays(1):MM/dd/yyyy}",screen.Render());
			screen.Tap(lineDate+2);
			Platform.MainLoop.Pump();
			Assert.Contains("ACTIONS Select Appointment View",screen.Render());
			// Choosing View 1 stores its number in the preferences, reloads the operatories and
			// closes the popup.
			screen.Tap(screen.Find("[View 1]"));
			Platform.MainLoop.Pump();
			Assert.Equal(1,PritaVia.Shared.PreferenceXamCache.Inst.ApptViewNum);
			Assert.Equal(new[] { "Op 1" },vm.ListOperatories.Select(x => x.OpName));//View 1 has the one operatory.
			Assert.Empty(PopupNavigation.Instance.PopupStack);
			// The app target is set back to ODMobile after the test.
			PersistentProperties.AppCur=AlvoNorTarget.ODMobile;
		}
	}
}
