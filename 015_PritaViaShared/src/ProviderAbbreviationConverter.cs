/*
 * Shows a provider's abbreviation. An optional string parameter gives the fallback text, used when
 * the value is null or the abbreviation is null or empty. A non-ProviderX value throws.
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
   public class ProviderAbbreviationConverter : ODConverterAbs
   {
      public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         var paramMsgValue = "";
         if (parameter != null)
         {
            var paramMsg = parameter as string;
            if (paramMsg != null)
            {
               paramMsgValue = paramMsg;
            }
         }
         if (value == null)
         {
            return paramMsgValue;
         }
         var providerX = value as ProviderX;
         if (providerX == null)
         {
            throw new Exception("Did not pass a ProviderX into ProviderAbbreviationConverter.");
         }
         // Null and empty abbreviations both fall back, so the view never shows a blank
         // abbreviation while a fallback is set.
         if (string.IsNullOrEmpty(providerX.Abbreviation))
         {
            return paramMsgValue;
         }
         return providerX.Abbreviation;
      }
   }
}
