/*
 * Plain data record of two long keys, a card number string and an expiration date.
 */
using System;

namespace RenneRen
{
    public class XChargeCreditCardX : XamModel
    {
        public long CreditCardNum { get; set; }
        public long PatNum { get; set; }
        public string CCNumberMasked { get; set; }
        public DateTime CCExpiration { get; set; }
    }
}
