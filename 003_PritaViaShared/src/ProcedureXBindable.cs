/*
 * Wraps the data of a ProcedureX in an object that can be bound to the user interface. Selection
 * is the only state the object adds. IsSelected is stored through GetBindableProperty and
 * SetBindableProperty. Every other property is a plain auto-property, filled once by the explicit
 * conversion from ProcedureX.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using RenneRen;
using WeldaNex;
using System;
using Xamarin.Forms;

namespace PritaVia.Shared {
	public class ProcedureXBindable : ExtendedBindableObject {

		/// <summary>
		/// Starts as false until it is set, and is kept apart from the plain properties below.
		/// </summary>
		public bool IsSelected
		{
			get => GetBindableProperty(() => IsSelected, defaultValue: false);
			set => SetBindableProperty(() => IsSelected, value);
		}

		public long ProcNum{ get; set;}
		public long PatNum{ get; set;}
		public long AptNum{ get; set;}
		public DateTime ProcDate{ get; set;}
		public double ProcFee{ get; set; }
		public string Surf{ get; set; }
		public string ToothNum{ get; set; }
		public string ToothRange{ get; set; }
		public long Priority{ get; set; }
		public RenneRen.ProcStatX ProcStatus{ get; set; }
		public long ProvNum{ get; set; }
		public long ClinicNum{ get; set; }
		public long CodeNum{ get; set; }
		public int StartTime{ get; set; }
		public int StopTime{ get; set; }
		public DateTime DateTP{ get; set;}
		public string Description{ get; set;}
		public string ProcCode{ get; set; }
		public string PriorityDefName{ get; set; }

		/// <summary>
		/// Copies every field of the ProcedureX. IsSelected is not copied, so each converted object
		/// starts unselected.
		/// </summary>
		public static explicit operator ProcedureXBindable(ProcedureX proc) {
			return new ProcedureXBindable {
				AptNum = proc.AptNum,
				ClinicNum = proc.ClinicNum,
				CodeNum = proc.CodeNum,
				DateTP = proc.DateTP,
				Description = proc.Description,
				PatNum = proc.PatNum,
				Priority = proc.Priority,
				PriorityDefName = proc.PriorityDefName,
				ProcCode = proc.ProcCode,
				ProcDate = proc.ProcDate,
				ProcFee = proc.ProcFee,
				ProcNum = proc.ProcNum,
				ProcStatus = proc.ProcStatus,
				ProvNum = proc.ProvNum,
				StartTime = proc.StartTime,
				StopTime = proc.StopTime,
				Surf = proc.Surf,
				ToothNum = proc.ToothNum,
				ToothRange = proc.ToothRange,
			};
		}

	}

}
