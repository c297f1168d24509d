/*
 * Creates an exam sheet from a sheet definition, deletes one, lists a patient's exam sheets in a
 * date range, and lists the definitions.
 */
using System;
using System.Collections.Generic;
using PritaVia.Base;
using RenneRen;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
	public interface IExamSheet : IInjectionWeb
	{
		Task<SheetX> CreateOneSheetForPatient(long patNum, long sheetDefNum);

		Task DeleteOneSheet(long sheetNum);

		Task<List<SheetX>> GetExamSheetsForPatient(long patNum, DateTime startDate, DateTime endDate);

		Task<List<SheetDefX>> GetExamSheetDefs();
	}
}
