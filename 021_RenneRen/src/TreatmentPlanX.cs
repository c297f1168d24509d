/*
 * Plain data record of keys, dates, text, signatures and two enums, plus a read-only status text
 * derived from TPStatus.
 */
using System;

namespace RenneRen
{
    public class TreatmentPlanX : XamModel
    {
        public string Heading { get; set; }

        public string LocalPath { get; set; }

        public long TreatPlanNum { get; set; }

        public long PatNum { get; set; }

        public DateTime DateTP { get; set; }

        public string Note { get; set; }

        public TreatPlanStatusX TPStatus { get; set; }

        /// <summary>
        /// Recomputed on each read from the enum value's name; a number with no named member comes
        /// back as that number in text form.
        /// </summary>
        public string StatusDescription => TPStatus.ToString();

        public TreatPlanTypeX TPType { get; set; }

        public long SecUserNumEntry { get; set; }

        public bool HasPracticeSig { get; set; }

        public DateTime TreatPlanDate { get; set; }  //(DateTime)

        public string SignaturePractice { get; set; }  //(string)

        public string SignaturePatient { get; set; }  //(string)

        public object Tag { get; set; }
    }
}
