/*
 * Tells whether a credit card entry is the add-card placeholder. Non-card values give null.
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
    internal class IsSelectedCardNewConverter : ODConverterAbs
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is XChargeCreditCardX xchargeCard))
                return null;

            // True only on an exact match with this literal text, case and dots included.
            return xchargeCard.CCNumberMasked == "Add New Card...";

        }
    }
}
