/*
 * Checks that the appointment list's item template, once bound to one appointment slot, shows that
 * slot's start and end times as the labels of the first child layout of the cell's grid.
 */
using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using RenneRen;
using Xamarin.Forms;
using Xunit;

namespace Tests.Shared {
	public class AppointmentListViewTests {
		[Fact]
		public void AppointmentList_ShowsEachSlotAsACellWithItsTimes() {
			TestPlatform.Init();
			new Application();
			AppointmentListView view=new AppointmentListView();
			// The test expects this six-character pattern to run 30 minutes, from 9:30 AM to 10:00
			// AM.
			AppointmentTimeSlot slot=new AppointmentTimeSlot { ApptCur=new AppointmentX { AptDateTime=new System.DateTime(2022,4,1,9,30,0),Pattern="XXXXXX" } };
			view.ListTimeSlotsScheduleAppts=new List<TimeSlotBindable> { slot };
			ODListView list=view.FindByName<ODListView>("ApptList");
			// CreateContent builds a new cell without the list rendering it, so the binding
			// context is then set by hand.
			ViewCell cell=Assert.IsType<ViewCell>(list.ItemTemplate.CreateContent());
			cell.BindingContext=slot;
			List<Label> listLabels=((Layout<View>)((Grid)cell.View).Children[0]).Children.OfType<Label>().ToList();
			Assert.Equal(new[] { "09:30 AM","10:00 AM" },listLabels.Select(x => x.Text));
		}
	}
}
