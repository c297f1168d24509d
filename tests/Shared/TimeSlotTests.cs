using System;
using System.Globalization;
using PritaVia.Shared;
using PritaVia.Shared.Controls;
using Xamarin.Forms;
using Xunit;

namespace Tests.Shared {
	///<summary>The schedule's rules from part 018's time slot controls, which the appointments pages lay their columns out by.</summary>
	public class TimeSlotTests {
		[Fact]
		public void SlotTemplate_BlockoutBeforeEmpty_AndAnythingElseRefused() {
			TestPlatform.Init();
			TimeSlotTemplateSelector selector=new TimeSlotTemplateSelector();
			//A blockout is an empty slot too: it must still get its own cell.
			Assert.Same(selector.BlockoutDataTemplate,selector.SelectTemplate(new BlockoutTimeSlot(),null));
			Assert.Same(selector.EmptyDataTemplate,selector.SelectTemplate(new EmptyTimeSlot(),null));
			Assert.Same(selector.ApptDataTemplate,selector.SelectTemplate(new AppointmentTimeSlot(),null));
			Assert.Throws<ArgumentException>(() => selector.SelectTemplate("09:00",null));
		}

		[Fact]
		public void AppointmentHeight_FollowsTheScheduleIncrement() {
			TestPlatform.Init();
			TimeIncrementToHourHeightConverter converterHour=new TimeIncrementToHourHeightConverter();
			Assert.Equal(140,converterHour.Convert(5,typeof(double),null,CultureInfo.InvariantCulture));
			Assert.Equal(50,converterHour.Convert(15,typeof(double),null,CultureInfo.InvariantCulture));
			Assert.Equal(70,converterHour.Convert(30,typeof(double),null,CultureInfo.InvariantCulture));
			//An hour and a half at 5-minute increments: each hour is 140 high, less half a point for the line between hours.
			AppointmentHeightConverter converterAppt=new AppointmentHeightConverter { HourHeight=140 };
			Assert.Equal(1.5*139.5,converterAppt.Convert(1.5,typeof(double),null,CultureInfo.InvariantCulture));
		}
	}
}
