/*
 * Flags the placeholder entry in a stored-card list.
 */
using PritaVia.Base;
using System;
using System.Globalization;
using RenneRen;

namespace PritaVia.Shared {
    class IsSelectedCardNewConverter : ODConverterAbs {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(!(value is XChargeCreditCardX cardStored)) {
                return null;
            }
            // The placeholder is recognised only by its masked-number text. Any other input type
            // gives null instead of a bool.
            return cardStored.CCNumberMasked == "Add New Card...";
        }
    }
}
