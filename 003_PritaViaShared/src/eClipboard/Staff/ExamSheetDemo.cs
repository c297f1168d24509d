/*
 * Demo-mode exam sheet service. Creating a sheet, deleting a sheet and listing sheet definitions
 * all throw a XamException tagged DemoModeUnsupported. Fetching a patient's exam sheets succeeds
 * with an empty list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	internal class ExamSheetDemo : DemoAbs, IExamSheet
	{
		#region ISheet Members

		public Task<SheetX> CreateOneSheetForPatient(long patNum, long sheetDefNum)
		{
			throw new XamException("Demo mode currently doesn't support adding new exam sheets.",EServiceLogEnumX.eServiceAction.DemoModeUnsupported);
		}

		public Task DeleteOneSheet(long sheetNum)
		{
			throw new XamException("Demo mode currently doesn't support deleting exam sheets.", EServiceLogEnumX.eServiceAction.DemoModeUnsupported);
		}

		public Task<List<SheetX>> GetExamSheetsForPatient(long patNum, DateTime startDate, DateTime endDate)
		{
			// Returns an already completed task holding a new empty list, whatever patient number
			// or date range is passed.
			return Task.FromResult(new List<SheetX>());
		}

		public Task<List<SheetDefX>> GetExamSheetDefs()
		{
			throw new XamException("Demo mode currently doesn't support adding new exam sheets.", EServiceLogEnumX.eServiceAction.DemoModeUnsupported);
		}

		#endregion
	}
}
