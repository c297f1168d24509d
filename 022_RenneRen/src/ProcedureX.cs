using System;

namespace RenneRen {
	public class ProcedureX {
		///<summary>Primary key.</summary>
		public long ProcNum { get; set; }
		///<summary>FK to patient.PatNum.</summary>
		public long PatNum { get; set; }
		///<summary>Appointment to which this procedure is attached.  Zero if not attached to any appt.</summary>
		public long AptNum { get; set; }
		///<summary>Date of service delivery.</summary>
		public System.DateTime ProcDate { get; set; }
		///<summary>Fee amount charged to patient for procedure.</summary>
		public double ProcFee { get; set; }
		///<summary>Tooth surfaces.</summary>
		public string Surf { get; set; }
		///<summary>If procedure applies to just one tooth, then it will be stored here.</summary>
		public string ToothNum { get; set; }
		///<summary>If procedure applies to multiple teeth, then these will all be listed here.</summary>
		public string ToothRange { get; set; }
		///<summary>FK to definition.DefNum.  Can be zero for no priority selected.</summary>
		public long Priority { get; set; }
		///<summary>Status of the procedure.</summary>
		public ProcStatX ProcStatus { get; set; }
		///<summary>Performing provider for this procedure.</summary>
		public long ProvNum { get; set; }
		///<summary>Clinic where the procedure is entered.</summary>
		public long ClinicNum { get; set; }
		///<summary>FK to procedurecode.CodeNum.</summary>
		public long CodeNum { get; set; }
		public int StartTime { get; set; }
		public int StopTime { get; set; }
		public DateTime DateTP { get; set; }
		///<summary>Explains what is being done. Not the same as the procedurecode description.</summary>
		public string Description { get; set; }
		public string ProcCode { get; set; }///<summary>If this is a priority procedure, this field will hold the name of that priority (for display only, not saved to database).</summary>
		public string PriorityDefName { get; set; }

		// ODX specific properties
		public YNU IsOnSetApt { get; private set; }///<summary>ODX local var.  Set in SetIsOnGivenApt.</summary>
		/// <summary>
		/// An AptNum of zero means the procedure is not attached to any appointment.
		/// </summary>
		public bool HasApt => AptNum != 0;

		/// <summary>
		/// Records and returns whether this procedure is on the given appointment. If either number
		/// is 0 the result is Unknown, never No. For example, AptNum 12 with aptNum 12 gives Yes,
		/// and with 15 gives No.
		/// </summary>
		public YNU SetIsOnGivenApt(long aptNum) {
			YNU isOnSetApt;
			if(aptNum == 0 || AptNum == 0) {
				isOnSetApt = YNU.Unknown;
				IsOnSetApt = YNU.Unknown;
				return isOnSetApt;
			}
			isOnSetApt = AptNum == aptNum ? YNU.Yes : YNU.No;
			IsOnSetApt = isOnSetApt;
			return isOnSetApt;
		}

	}
}
