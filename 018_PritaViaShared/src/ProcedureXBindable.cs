/*
 * Wraps a procedure in a bindable object so a list in the UI can mark rows as selected. Only
 * IsSelected goes through the bindable-property store and raises change notifications. Every other
 * member is a plain auto-property filled once by the explicit conversion from ProcedureX.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using System;
using System.Net.Http;
using xCodeBaseStandard;

namespace PritaVia.Shared {
	public class ProcedureXBindable : ExtendedBindableObject {
		/// <summary>
		/// Stored through the base class's bindable store with a default of false, so binding a
		/// checkbox to it updates the view when toggled.
		/// </summary>
		public bool IsSelected { get => GetBindableProperty(() => IsSelected,false); set => SetBindableProperty<bool>(() => IsSelected,value); }
		public long ProcNum { get; set; }
		public long PatNum { get; set; }
		public long AptNum { get; set; }
		public DateTime ProcDate { get; set; }
		public double ProcFee { get; set; }
		public string Surf { get; set; }
		public string ToothNum { get; set; }
		public string ToothRange { get; set; }
		public long Priority{ get; set; }
		public ProcStatX ProcStatus { get; set; }
		public long ProvNum { get; set; }
		public long ClinicNum { get; set; }
		public long CodeNum { get; set; }
		public int StartTime { get; set; }
		public int StopTime { get; set; }
		public DateTime DateTP { get; set; }
		public string Description { get; set; }
		public string ProcCode { get; set; }
		public string PriorityDefName { get; set; }

		public static explicit operator ProcedureXBindable( ProcedureX proc) {
			// Copies each listed field one to one. IsSelected is not copied, so every converted
			// item starts unselected.
			return new ProcedureXBindable(){
				AptNum=proc.AptNum,
				ClinicNum=proc.ClinicNum,
				CodeNum=proc.CodeNum,
				DateTP=proc.DateTP,
				Description=proc.Description,
				PatNum=proc.PatNum,
				Priority=proc.Priority,
				PriorityDefName=proc.PriorityDefName,
				ProcCode=proc.ProcCode,
				ProcDate=proc.ProcDate,
				ProcFee=proc.ProcFee,
				ProcNum=proc.ProcNum,
				ProcStatus=proc.ProcStatus,
				ProvNum=proc.ProvNum,
				StartTime=proc.StartTime,
				StopTime=proc.StopTime,
				Surf=proc.Surf,
				ToothNum=proc.ToothNum,
				ToothRange=proc.ToothRange,
			};
		}
	}
}
