/*
 * A serializable patient record: identity, birthdate, address, phone numbers, email and a
 * yes/no/unknown text-message flag. It also offers a display first name that is left out of JSON.
 */
using System;
using Newtonsoft.Json;

namespace RenneRen
{
    public class PatientX : XamModel
    {
        public long PatNum;
        public string LName;
        public string FName;
        public string MiddleI;
        public string Preferred;
        public DateTime Birthdate;
        public string Address;
        public string Address2;
        public string City;
        public string State;
        public string Zip;
        public string HmPhone;
        public string WkPhone;
        public string WirelessPhone;
        public string Email;
        public YNU TxtMsgOk;

        [JsonIgnore]
        public string DisplayFirstName
        {
            get
            {
                // Preferred is used when it has text. When Preferred is null or empty, FName is
                // shown instead.
                return string.IsNullOrEmpty(Preferred) ? FName : Preferred;
            }
        }
    }
}
