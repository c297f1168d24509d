/*
 * Returns true when a SendStatus is one of the statuses named in a comma-separated parameter. If
 * the value or parameter has the wrong type, it returns false.
 */
#region Using

using RenneRen;
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using PritaVia.Shared;
using PritaVia.Base;

#endregion

namespace PritaVia.Shared
{
   public class IsMessageStatusContainsConverter : ODConverterAbs
   {
      public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
         if(!(value is SendStatus seStatus) || !(parameter is string strSplit))
         {
            return false;
         }
         // Each comma-separated part must be a SendStatus name. An unknown name or an empty part,
         // as from a trailing comma, throws instead of being skipped.
         var aryS = strSplit.Split(',').Select(x =>
         {
            if (!Enum.TryParse(x, out SendStatus stat))
                throw new Exception($"Unsupported SendStatus: {x}");
            return stat;
         }).ToArray();
         return seStatus.In(aryS);
      }
   }
}
