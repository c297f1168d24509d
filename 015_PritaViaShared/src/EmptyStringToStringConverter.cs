/*
 * Replaces null or empty strings with visible placeholder text for bindings. The placeholder is a
 * single space unless a string parameter gives another. A non-null value that is not a string
 * throws. Whitespace-only strings pass through unchanged.
 */
#region Using

using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;

#endregion

namespace PritaVia.Shared
{
   public class EmptyStringToStringConverter : ODConverterAbs
   {
      public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         var noEmptyString = " "; // Must be a space or it will not show up when using the FFImage.
         if(parameter != null)
         {
            var converterValue = parameter as string;
            if (converterValue != null)
            {
               noEmptyString = converterValue;
            }
         }
         // Null and "" get the same placeholder, so the view never gets an empty string from this
         // converter.
         if (value == null)
         {
            return noEmptyString;
         }
         var valueString = value as string;
         if(valueString == null)
         {
            throw new Exception("Did not pass a String into EmptyStringToStringConverter.");
         }
         if(valueString == "")
         {
            return noEmptyString;
         }
         return valueString;
      }
   }
}
