using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenneRen {
	public class PerioExamX : XamModel {
		public long PerioExamNum { get; set; }
		public long PatNum { get; set; }
		public DateTime ExamDate { get; set; }
		public long ProvNum { get; set; }
		public string ProvDesc { get; set; }
		public string Note { get; set; }
		/// <summary>
		/// Left out of JSON, so Provider is null after deserialization. ProvNum and ProvDesc still
		/// travel.
		/// </summary>
		[JsonIgnore]
		public ProviderX Provider { get; set; }
	}

	/// <summary>
	/// Pairs an exam with its measurements. The list reference is stored as given, including null.
	/// </summary>
	public class PerioExamXAndMeasureX {
		public PerioExamX ExamX;
		public List<PerioMeasureX> ListMeasureX;
		public PerioExamXAndMeasureX(PerioExamX exam,List<PerioMeasureX> listMeasures) {
			ExamX=exam;
			ListMeasureX=listMeasures;
		}
	}
}
