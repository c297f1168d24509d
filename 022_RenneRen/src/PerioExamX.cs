using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenneRen {
	///<summary>The members that this copy adds to PerioExamX of MobileModels_AUTO_GENERATED.cs, which holds the rest.</summary>
	public partial class PerioExamX : XamModel {
		public string ProvDesc { get; set; }
		public string Note { get; set; }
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
