/*
 * Returns true when a bound card's masked number is the "Add New Card..." placeholder text, false
 * for any other card, and null when the value is not an XChargeCreditCardX.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared {
  internal class IsSelectedCardNewConverter : ODConverterAbs {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      XChargeCreditCardX card = value as XChargeCreditCardX;
      if (card==null) {
        return null;
      }
      return card.CCNumberMasked=="Add New Card...";
    }
  }
}
