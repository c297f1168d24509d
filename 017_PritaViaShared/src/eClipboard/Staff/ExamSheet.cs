/*
 * Implements IExamSheet by returning the task from a static DTO method for each call, without
 * awaiting it. Creation, listing and fetching of sheets go through ExamSheetsXsDto, definitions
 * through SheetDefXsDto, and deletion through SheetXsDto.
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class ExamSheet : IExamSheet
    {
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

        public Task<SheetX> GetOneSheetX(long sheetNum)
        {
            // Only a sheet number is passed; the patient is not a parameter.
            return ExamSheetsXsDto.GetOneSheetForPatient_22_3_1(sheetNum);
        }
    }
}
