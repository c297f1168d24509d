// Stand-in for the office's perio charts, a part of the office's web service (OfficeStandIn.cs): each patient's perio exams and each exam's
// measurements as last saved, as the perio module's calls (PerioExamXs) ask: a patient's exams, a new exam (today's, by the office's dentist), an
// exam's measurements, their save (the exam's whole chart in place of the one before), an exam's deletion, its chart as a PDF (made and kept,
// then fetched by its number); and the office's perio settings that its devices cache: the colors of the chart's marks and the values from which
// a measure shows red.
using System;
using System.Collections.Generic;
using System.Linq;
using RenneRen;

namespace Platform {
	public partial class OfficeServer {
		///<summary>The patients' perio exams, and each exam's measurements as last saved, by the exam's number.</summary>
		public readonly List<PerioExamX> ListPerioExams=new List<PerioExamX>();
		public readonly Dictionary<long,List<PerioMeasureX>> DictPerioMeasures=new Dictionary<long,List<PerioMeasureX>>();
		///<summary>The perio charts' PDFs that the office made, kept as mobile data (which the devices fetch by its number).</summary>
		public readonly List<MobileDataByteX> ListPerioChartPdfs=new List<MobileDataByteX>();

		///<summary>The office's misc colors (definitions), of which the 2nd, 3rd, 5th and 6th color the chart's bleeding, suppuration, plaque and calculus
		///marks: added to the office's rows as it is set up.</summary>
		private void AddPerioColors() {
			string[] listNames={ "N/A","Bleeding","Suppuration","N/A","Plaque","Calculus" };
			System.Drawing.Color[] listColors={ System.Drawing.Color.Gray,System.Drawing.Color.Red,System.Drawing.Color.Orange,System.Drawing.Color.Gray,
				System.Drawing.Color.Blue,System.Drawing.Color.Green };
			long defNum=ListRows.FindAll(x => x.SignalType==SignalType.Def).Max(x => x.PrimaryKey);
			for(int i=0;i<listNames.Length;i++) {
				defNum++;
				ListRows.Add(new Row { SignalType=SignalType.Def,PrimaryKey=defNum,DateTChanged=DateTime.Now,
					XamModel=new DefX { DefNum=defNum,Category=DefCat.MiscColors,ItemName=listNames[i],ItemColor=listColors[i].ToArgb(),ItemOrder=i } });
			}
		}

		///<summary>The office's limits from which the chart's measures show red, in the devices' cache: a probing depth or gingival margin of 4 and more, an
		///MGJ of 2 and less, a clinical attachment level of 6 and more, a furcation or mobility of 2 and more.</summary>
		private static void CachePerioLimits(MobileCacheX cache) {
			(cache.PerioRedProbe,cache.PerioRedGing,cache.PerioRedMGJ,cache.PerioRedCal,cache.PerioRedFurc,cache.PerioRedMobility)=(4,4,2,6,2,2);
		}

		///<summary>The office's dentist, its first provider (who examines and treats its patients).</summary>
		private ProviderX Dentist() {
			return (ProviderX)ListRows.Find(x => x.SignalType==SignalType.Provider).XamModel;
		}

		///<summary>Answers the perio module's calls (false for another method).</summary>
		private bool AnswerPerio(string method,List<string> listParams,out object result) {
			T Param<T>(int index) => XamConvert.DeserializeObject<T>(listParams[index]);
			result=null;
			switch(method) {
				case "GetPerioExamsForPatient_19_4_1"://patNum
					result=ListPerioExams.FindAll(x => x.PatNum==Param<long>(0));
					return true;
				case "CreateExamForPatient_19_4_1"://userNum,patNum
					ProviderX dentist=Dentist();
					PerioExamX exam=new PerioExamX { PerioExamNum=ListPerioExams.Select(x => x.PerioExamNum).DefaultIfEmpty().Max()+1,PatNum=Param<long>(1),ExamDate=DateTime.Today,ProvNum=dentist.ProvNum,
						Provider=dentist,ProvDesc=dentist.DisplayName };
					ListPerioExams.Add(exam);
					result=exam;
					return true;
				case "GetPerioMeasurementForExam_19_4_1"://perioExamNum
					DictPerioMeasures.TryGetValue(Param<long>(0),out List<PerioMeasureX> listMeasures);
					result=listMeasures??new List<PerioMeasureX>();
					return true;
				case "SaveMeasurementsForExam_19_4_1"://perioExamNum,listMeasurements
					DictPerioMeasures[Param<long>(0)]=Param<List<PerioMeasureX>>(1);
					return true;
				case "CreatePerioChartPdf_21_4_1"://patNum,perioExamNum: the exam's chart made as a PDF and kept; answers the number it is kept under
					exam=ListPerioExams.Find(x => x.PerioExamNum==Param<long>(1) && x.PatNum==Param<long>(0));
					var chart=new MobileDataByteX { MobileDataByteNum=NewMobileDataByteNum(),PatNum=exam.PatNum,RawBase64Data=Convert.ToBase64String(PerioChartPdf(exam)) };
					ListPerioChartPdfs.Add(chart);
					result=chart.MobileDataByteNum;
					return true;
				case "GetMobileDataBytes_19_4_1"://mobileDataByteNum: the bytes of what the office keeps under the number (a perio chart's PDF)
					result=Convert.FromBase64String(ListPerioChartPdfs.Find(x => x.MobileDataByteNum==Param<long>(0)).RawBase64Data);
					return true;
				case "DeleteExam_19_4_1"://perioExamNum,userNum
					ListPerioExams.RemoveAll(x => x.PerioExamNum==Param<long>(0));
					DictPerioMeasures.Remove(Param<long>(0));
					return true;
			}
			return false;
		}

		///<summary>The exam's chart as a one-page PDF document: the patient, the exam, and a line a tooth with its values as last saved, each sequence's
		///six sites from mesial-buccal to distal-lingual ("-" for none; a gingival margin of 100 and more as its excess, e.g. 2+; the bleeding
		///sequence's marks by their initials: Blood, Suppuration, Plaque, Calculus).</summary>
		private byte[] PerioChartPdf(PerioExamX exam) {
			string[] listSequences={ "Mobility","Furcation","Gingival margin","MGJ","Probing","Skipped","Bleeding","CAL" };
			string Site(PerioSequenceType sequence,int value) => value<0 ? "-" : sequence==PerioSequenceType.Bleeding ? string.Concat("BSPC".Where((x,i) => (value&(1<<i))!=0))
				: sequence==PerioSequenceType.GingMargin && value>100 ? (value-100)+"+" : value.ToString();
			string Values(PerioMeasureX measure) => measure.SequenceType==PerioSequenceType.SkipTooth ? "" : " "+(measure.SequenceType==PerioSequenceType.Mobility
				? Site(measure.SequenceType,measure.ToothValue)
				: string.Join(" ",new[] { measure.MBvalue,measure.Bvalue,measure.DBvalue,measure.MLvalue,measure.Lvalue,measure.DLvalue }.Select(x => Site(measure.SequenceType,x))));
			DictPerioMeasures.TryGetValue(exam.PerioExamNum,out List<PerioMeasureX> listMeasures);
			var lines=new List<string> { "Perio Chart","Patient: "+ListPatients.Find(x => x.PatNum==exam.PatNum)?.DisplayFullName,$"Exam: {exam.ExamDate.ToShortDateString()}, {exam.ProvDesc}" };
			lines.AddRange((listMeasures??new List<PerioMeasureX>()).GroupBy(x => x.IntTooth).OrderBy(x => x.Key)
				.Select(x => $"Tooth {x.Key}: "+string.Join("; ",x.OrderBy(y => y.SequenceType).Select(y => listSequences[(int)y.SequenceType]+Values(y)))));
			return OnePagePdf(lines);
		}
	}
}
