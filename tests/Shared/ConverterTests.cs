/*
 * Calls the value converters directly, as a binding would, with the converter parameter serving as
 * the text shown for a blank value. The time converter treats midnight and dates in 1850 as blank.
 * The short date converter gives an empty string for DateTime.MinValue. The duration and name
 * converters read their values from model objects.
 */
using System;
using System.Globalization;
using PritaVia.Shared;
using RenneRen;
using Xunit;

namespace Tests.Shared {
	public class ConverterTests {
		[Fact]
		public void TimeAndDateConverters_ShowTheParameterForBlankValues() {
			ToShortTimeBlankMidnightConverter time=new ToShortTimeBlankMidnightConverter();
			// Midnight counts as no time set, so the parameter "--" is returned.
			Assert.Equal("--",time.Convert(new DateTime(2022,4,1),typeof(string),"--",CultureInfo.InvariantCulture));
			// A date in 1850 is blank even though its time is 9:30.
			Assert.Equal("--",time.Convert(new DateTime(1850,1,1,9,30,0),typeof(string),"--",CultureInfo.InvariantCulture));
			DateTime dateTime=new DateTime(2022,4,1,9,30,0);
			Assert.Equal(dateTime.ToShortTimeString(),time.Convert(dateTime,typeof(string),"--",CultureInfo.InvariantCulture));
			// A string is not a DateTime, so the converter throws a plain Exception.
			Assert.Throws<Exception>(() => time.Convert("9:30",typeof(string),null,CultureInfo.InvariantCulture));
			Assert.Equal("4/1/22",new ToShorterDateConverter().Convert(dateTime,typeof(string),null,CultureInfo.InvariantCulture));
			Assert.Equal("",new ToShorterDateConverter().Convert(DateTime.MinValue,typeof(string),null,CultureInfo.InvariantCulture));
		}

		[Fact]
		public void ModelConverters_FormatDurationAndNames() {
			ApptDurationConverter duration=new ApptDurationConverter();
			// At five minutes per pattern character, nine characters give 9*5=45, shown as
			// "45min".
			Assert.Equal("45min",duration.Convert(new AppointmentX { Pattern="XXXXXXXXX" },typeof(string),null,CultureInfo.InvariantCulture));
			// An appointment with no pattern returns the parameter.
			Assert.Equal("none",duration.Convert(new AppointmentX(),typeof(string),"none",CultureInfo.InvariantCulture));
			PatientX pat=new PatientX { FName="Ann",Preferred="Bo",LName="Lee" };
			PatientNameDisplayConverter name=new PatientNameDisplayConverter();
			// With no parameter the name is shown last name first, with the preferred name in
			// place of the first name. The parameter "False" gives the preferred name, then the
			// last name.
			Assert.Equal("Lee, Bo",name.Convert(pat,typeof(string),null,CultureInfo.InvariantCulture));
			Assert.Equal("Bo Lee",name.Convert(pat,typeof(string),"False",CultureInfo.InvariantCulture));
		}
	}
}
