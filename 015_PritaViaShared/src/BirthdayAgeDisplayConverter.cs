/*
 * Formats a birth date as the short date followed by the age in years. A value that is not a
 * DateTime throws, and that includes null. Dates before 1880 come out blank.
 */
#region Using

using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Shared;
using System.Net.Mail;
using PritaVia.Base;
using RenneRen;

#endregion

namespace PritaVia.Shared
{
   public class BirthdayAgeDisplayConverter : ODConverterAbs
   {
	   public override object Convert (object value, Type targetType, object parameter, CultureInfo culture)
	   {
		   if(!(value is DateTime))
		   {
			   throw new Exception("Did not pass a DateTime into BirthdayAgeDisplayConverter.");
		   }
		   
		   var birthDate =(DateTime)value;
		   // Years before 1880, such as DateTime.MinValue's year 1, are treated as no birth date.
		   if(birthDate.Year < 1880)
		   {
			   return "";
		   }
		   // The short date comes from the current culture, and GetAge supplies the number, for
		   // example "3/5/1980 (44 y)".
		   return $"{birthDate.ToShortDateString()} ({birthDate.GetAge()} y)";
	   }
   }
}
