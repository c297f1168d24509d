/*
 * Bundles a patient with their appointments and sheets for a check-in. It adds validity checks and
 * picks a current appointment lazily, caching it after the first read.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace RenneRen
{
    public class CheckinX : XamModel
    {
        public PatientX Patient;
        public List<AppointmentX> Appointments;
        public bool DoTakePicture;

        [JsonIgnore]
        public bool IsValidAppointment
        {
            get
            {
                return Appointments != null && Appointments.Count > 0 && Patient != null && Patient.PatNum > 0;
            }
        }

        [JsonIgnore]
        public bool IsValidSheets
        {
            get
            {
                // Also needs at least one sheet, on top of the appointment and patient checks.
                return IsValidAppointment && Sheets != null && Sheets.Count > 0;
            }
        }

        [JsonIgnore]
        public AppointmentX CurAppointment
        {
            get
            {
                // Null until there is at least one appointment and a patient with a positive
                // PatNum.
                if (!IsValidAppointment)
                {
                    return null;
                }
                // The first pick is cached, so later edits to Appointments do not change the
                // result.
                if (_curAppointment != null)
                {
                    return _curAppointment;
                }
                if (Appointments.Count == 1)
                {
                    _curAppointment = Appointments[0];
                }
                else
                {
                    // Takes the earliest AptDateTime, and on a tie the first in list order. Min is
                    // re-run for each element First checks, so three appointments cost up to nine
                    // comparisons.
                    _curAppointment = Appointments.First(x => x.AptDateTime == Appointments.Min(y => y.AptDateTime));
                }
                return _curAppointment;
            }
        }

        public List<SheetX> Sheets = new List<SheetX>();
        private AppointmentX _curAppointment = null;
    }
}
