/*
 * Holds the measurements for one tooth in one perio exam and sequence type, with one value per
 * site property.
 */
namespace RenneRen {
	public class PerioMeasureX : XamModel {
		public long PerioMeasureNum { get; set; }
		public long PerioExamNum { get; set; }
		public PerioSequenceType SequenceType { get; set; }
		public int IntTooth { get; set; }
		public int ToothValue { get;set; }
		public int MBvalue { get; set; }
		public int Bvalue { get; set; }
		public int DBvalue { get; set; }
		public int MLvalue { get; set; }
		public int Lvalue { get; set; }
		public int DLvalue { get; set; }

		public PerioMeasureX() { }

		/// <summary>
		/// Any value not passed stays -1, so a caller can set only the sites it has. The
		/// parameterless constructor leaves every value at 0 instead.
		/// </summary>
		public PerioMeasureX(long perioExamNum, PerioSequenceType sequenceType, int intTooth, int toothValue = -1, int mbValue = -1, int bValue = -1, int dbValue = -1, int mlValue = -1, int lValue = -1, int dlValue = -1) {
			this.PerioExamNum = perioExamNum;
			this.SequenceType = sequenceType;
			this.IntTooth = intTooth;
			this.ToothValue = toothValue;
			this.MBvalue = mbValue;
			this.Bvalue = bValue;
			this.DBvalue = dbValue;
			this.MLvalue = mlValue;
			this.Lvalue = lValue;
			this.DLvalue = dlValue;
		}
	}
}
