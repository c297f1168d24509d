/*
 * Tests whether a bound SendStatus is one of the statuses named in a comma-separated binding
 * parameter. It returns false when the value is not a SendStatus or the parameter is not a string.
 */
using System;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
  public class IsMessageStatusContainsConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      SendStatus selectedSendStatus;
      string parameterStr;
      if (!(value is SendStatus) || (parameterStr = parameter as string) == null) {
        return false;
      }
      selectedSendStatus = (SendStatus)value;
      // Each comma-separated piece is parsed as a SendStatus, so a parameter of two names gives a
      // two-element array. A piece that does not parse throws instead of being skipped.
      SendStatus[] sendStatusArr = parameterStr.Split(',').Select(x => {
        SendStatus usedSendStatus;
        if (!System.Enum.TryParse(x, out usedSendStatus)) {
          throw new Exception("Unsupported SendStatus: " + x);
        }
        return usedSendStatus;
      }).ToArray<SendStatus>();
      // The result is whatever In returns for the bound status and the parsed array.
      return selectedSendStatus.In(sendStatusArr);
    }
  }
}
