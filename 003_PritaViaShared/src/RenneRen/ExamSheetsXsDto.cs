/*
 * Three remote calls on exam sheets: create a sheet for a patient from a sheet definition, list a
 * patient's sheets between two dates, and fetch one sheet by number. Each serializes its arguments
 * positionally into a XamarinRequest for "MeldaRelWebCore.ExamSheetsXs". ProcessXamarin then sends
 * it, throws on errors and deserializes a SheetX or a list.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PritaVia.Base;

namespace RenneRen
{
    public class ExamSheetsXsDto
    {
        public static async Task<SheetX> CreateOneSheetForPatient_22_3_1(long patNum, long sheetDefNum) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.ExamSheetsXs", "CreateOneSheetForPatient_22_3_1", new object[] { patNum, sheetDefNum }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<SheetX>(dtoString); }
        /// <summary>
        /// No check that startDate precedes endDate is made here; both dates are serialized exactly
        /// as given.
        /// </summary>
        public static async Task<List<SheetX>> GetExamSheetsForPatient_22_3_1(long patNum, DateTime startDate, DateTime endDate) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.ExamSheetsXs", "GetExamSheetsForPatient_22_3_1", new object[] { patNum, startDate, endDate }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<List<SheetX>>(dtoString); }
        public static async Task<SheetX> GetOneSheetForPatient_22_3_1(long sheetNum) { string dtoString = XamConvert.SerializeObject (new XamarinRequest ("MeldaRelWebCore.ExamSheetsXs", "GetOneSheetForPatient_22_3_1", new object[] { sheetNum }, PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO)); return await ProcessXamarin.ProcessOrThrowRequest<SheetX>(dtoString); }
    }
}
