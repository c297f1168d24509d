using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
	/// <summary>
	/// Used for interracting with the examSheets for the Patient. Remotely gets the data, or grabs from the underlying caches.
	/// </summary>
	public class ExamSheet : IExamSheet
	{
		/// <summary>
		/// Each method only hands off to the server call, and the task it returns is not awaited
		/// here.
		/// </summary>
		public Task<SheetX> CreateOneSheetForPatient(long patNum, long sheetDefNum)
		{
			return ExamSheetsXsDto.CreateOneSheetForPatient_22_3_1(patNum, sheetDefNum);
		}

		public Task DeleteOneSheet(long sheetNum)
		{
			return SheetXsDto.DeleteSheet_22_3_1(sheetNum);
		}

		public Task<List<SheetX>> GetExamSheetsForPatient(long patNum, DateTime startDate, DateTime endDate)
		{
			return ExamSheetsXsDto.GetExamSheetsForPatient_22_3_1(patNum, startDate, endDate);
		}

		public Task<List<SheetDefX>> GetExamSheetDefs()
		{
			return SheetDefXsDto.GetExamSheetDefs_22_3_1();
		}
	}
}
