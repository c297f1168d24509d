/*
 * Holds one appointment as a JSON-serializable model, linking to patient, operatory, clinic and
 * providers by numeric keys. Linked objects sit in properties left out of JSON, and two computed
 * properties derive the length from Pattern and a display color from the hygienist.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Drawing;

namespace RenneRen {
  public class AppointmentX:XamModel {
    public long AptNum { get; set; }
    public long PatNum { get; set; }
    public long OperatoryNum { get; set; }
    public long ClinicNum { get; set; }
    public bool IsASAP { get; set; }
    public DateTime AptDateTime { get; set; }
    public long ProvNum { get; set; }
    public long HygNum { get; set; }

    public AptStatus Status { get; set; }
    public string ProcedureDescription { get; set; }
    public string Note { get; set; }
    public string Pattern { get; set; }
    public DateTime AskedToArriveDateTime { get; set; }
    public DateTime ArrivedDateTime { get; set; }
    public DateTime SeatedDateTime { get; set; }
    public DateTime DismissedDateTime { get; set; }
    public long AppointmentTypeNum { get; set; }
    public string LabName { get; set; }
    public bool IsAppointmentConfirmed { get; set; }
    public long ConfirmedDefNum { get; set; }
    public List<string> ListApptViewDisplayItems { get; set; }
    public int ColorOverride { get; set; }
    public bool IsHygiene { get; set; }
    public long SecUserNumEntry { get; set; }

    public int AppointmentDuration {
      get {
        // A whitespace-only pattern yields 0 rather than counting its characters; otherwise a
        // six-character pattern gives 30 minutes.
        if (string.IsNullOrWhiteSpace(Pattern)) {
          return 0;
        }
        return 5 * Pattern.Length;// Length is equal to number of slots, so the duration is slots*5 (min)
      }

    }

    public List<ProcedureX> ListProceduresOnThisAppointment { get; set; }

    #region Ignored
    /// <summary>
    /// Newtonsoft skips these on serialize, so after deserializing they stay null until set.
    /// </summary>
    [JsonIgnore]
    public ClinicX Clinic { get; set; }
    [JsonIgnore]
    public ProviderX Hygienist { get; set; }
    [JsonIgnore]
    public Color HygienistColor {
      get {
        if (Hygienist == null) {
          // With no hygienist, a fixed default color is used; otherwise ProvColor is read as an
          // ARGB value.
          return Color.FromArgb(0, 173, 238);
        }
        return Color.FromArgb(Hygienist.ProvColor);
      }
    }
    [JsonIgnore]
    public OperatoryX Operatory { get; set; }
    [JsonIgnore]
    public ProviderX Provider { get; set; }
    [JsonIgnore]
    public DefX ConfirmedDef { get; set; }
    [JsonIgnore]
    public AppointmentTypeX AppointmentType { get; set; }
    #endregion Ignored

    [JsonIgnore]
    public object Tag { get; set; }
    /// <summary>
    /// MemberwiseClone is shallow, so the copy shares the original's lists and linked objects.
    /// </summary>
    public AppointmentX Copy() {
      return (AppointmentX) this.MemberwiseClone();
    }
  }
}
