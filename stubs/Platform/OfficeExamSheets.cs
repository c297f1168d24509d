// Stand-in for the office's exam sheets, a part of the office's web service (OfficeStandIn.cs): the office's exam sheet definitions (one exam
// with a few fields, laid out for mobile), and each patient's exam sheets made from them, with the date each was made and its fields as last
// saved, as the exam sheet pages' calls (ExamSheetsXs, SheetDefXs, SheetXs) ask; a sheet's PDF lists its fields and their values.
using System;
using System.Collections.Generic;
using System.Linq;
using RenneRen;

namespace Platform {
	public partial class OfficeServer {
		///<summary>The office's exam sheet definitions, each with the fields that a sheet made from it starts with.</summary>
		public readonly List<(SheetDefX def,List<SheetFieldAbs> listFields)> ListExamSheetDefs=new List<(SheetDefX,List<SheetFieldAbs>)> {
			(new SheetDefX { SheetDefNum=1,Description="Periodic Exam",HasMobileLayout=true },new List<SheetFieldAbs> { new SheetFieldHeader { UiLabel="Periodic Exam" },
				new SheetFieldTextBox { UiLabel="Chief Complaint",FieldName="misc" },new SheetFieldCheckBox { UiLabel="Oral cancer screening done",FieldName="misc" },
				new SheetFieldTextArea { UiLabel="Findings",FieldName="misc" } }) };
		///<summary>The patients' exam sheets, with the date and time each was made.</summary>
		public readonly List<(SheetX sheet,DateTime dateTimeSheet)> ListExamSheets=new List<(SheetX,DateTime)>();

		///<summary>Answers the exam sheet pages' calls (false for another method).</summary>
		private bool AnswerExamSheets(string method,List<string> listParams,out object result) {
			T Param<T>(int index) => XamConvert.DeserializeObject<T>(listParams[index]);
			result=null;
			switch(method) {
				case "GetExamSheetDefs_22_3_1":
					result=ListExamSheetDefs.Select(x => x.def).ToList();
					return true;
				case "CreateOneSheetForPatient_22_3_1"://patNum,sheetDefNum: a new sheet of the definition's fields, made now
					var sheetDef=ListExamSheetDefs.Find(x => x.def.SheetDefNum==Param<long>(1));
					var sheet=new SheetX { SheetNum=ListExamSheets.Count+1,SheetDefNum=sheetDef.def.SheetDefNum,Description=sheetDef.def.Description,PatNum=Param<long>(0),
						HasMobileLayout=sheetDef.def.HasMobileLayout,ListSheetFields=XamConvert.DeserializeObject<List<SheetFieldAbs>>(XamConvert.SerializeObject(sheetDef.listFields)) };
					int countFields=ListExamSheets.Sum(x => x.sheet.ListSheetFields.Count);
					for(int i=0;i<sheet.ListSheetFields.Count;i++) {
						(sheet.ListSheetFields[i].SheetFieldNum,sheet.ListSheetFields[i].SheetNum)=(countFields+i+1,sheet.SheetNum);
					}
					ListExamSheets.Add((sheet,DateTime.Now));
					result=sheet;
					return true;
				case "GetExamSheetsForPatient_22_3_1"://patNum,startDate,endDate: the patient's sheets made on the days from the start to the end
					result=ListExamSheets.Where(x => x.sheet.PatNum==Param<long>(0) && x.dateTimeSheet.Date>=Param<DateTime>(1).Date && x.dateTimeSheet.Date<=Param<DateTime>(2).Date)
						.Select(x => x.sheet).ToList();
					return true;
				case "UpdateSheet_22_3_1"://patNum,sheet: its fields kept as saved
					sheet=Param<SheetX>(1);
					int index=ListExamSheets.FindIndex(x => x.sheet.SheetNum==sheet.SheetNum && x.sheet.PatNum==Param<long>(0));
					if(index<0) {
						return false;//not one of the office's exam sheets
					}
					ListExamSheets[index]=(sheet,ListExamSheets[index].dateTimeSheet);
					return true;
				case "GetPdfForSheet_22_3_1"://sheetNum: the sheet's PDF, base64
					var sheetDated=ListExamSheets.Find(x => x.sheet.SheetNum==Param<long>(0));
					if(sheetDated.sheet==null) {
						return false;
					}
					var lines=new List<string> { sheetDated.sheet.Description,"Patient: "+ListPatients.Find(x => x.PatNum==sheetDated.sheet.PatNum)?.DisplayFullName,
						"Date: "+sheetDated.dateTimeSheet.ToShortDateString() };
					lines.AddRange(sheetDated.sheet.ListSheetFields.Where(x => !(x is SheetFieldHeader)).Select(x => x.UiLabel+": "+x.OutputValue));
					result=Convert.ToBase64String(OnePagePdf(lines));
					return true;
			}
			return false;
		}
	}
}
