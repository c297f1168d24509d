/*
 * Carries one appointment's number, start time and provider as a plain serializable model.
 */
using System;

namespace RenneRen
{
    public class AppointmentX : XamModel
    {
        public long AptNum;
        public DateTime AptDateTime;
        public ProviderX Provider;
    }
}
