/*
 * Implements IPerio with fixed exam data built fresh on each call, and nothing is saved. Exam
 * dates are set relative to DateTime.Today, and every exam names the same provider.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	public class PerioDemo:IPerio {
		public Task<PerioExamX> CreateCopyExam(long existingExamNum) {
			// The copy's exam number is the source number plus one, so copying exam 2 yields exam
			// 3. The patient is always 1 and the exam date six months before today, whatever the
			// source exam was.
			return Task.FromResult(new PerioExamX() { PatNum=1,ExamDate=DateTime.Today.AddMonths(-6),ProvNum=1,ProvDesc="Provider 1",PerioExamNum=existingExamNum+1,
				Note="Patient had magnificent teeth.",
				Provider=new ProviderX() { ProvNum=1,PreferredName="Provider Demo",FName="Provider",LName="Demo" }
			});
		}

		public Task<PerioExamX> CreateNewExam(long patNum,long userNumOverride) {
			// ProvNum is taken from userNumOverride as given, with no fallback to a current user,
			// so 0 stays 0. The attached Provider still has ProvNum 1.
			return Task.FromResult(new PerioExamX() { PatNum=patNum,ExamDate=DateTime.Today.AddMonths(-6),ProvNum=userNumOverride,ProvDesc="Provider 1",PerioExamNum=1,
				Note="Patient had magnificent teeth.",
				Provider=new ProviderX() { ProvNum=1,PreferredName="Provider Demo",FName="Provider",LName="Demo" }
			});
		}

		public Task DeleteExam(long perioExamNum,long userNumOverride) {
			// Task.FromResult yields an already-completed Task<Task>, which is what callers await.
			// The inner Task is created but never started.
			return Task.FromResult(new Task(() => { }));
		}

		public Task<List<PerioMeasureX>> GetMeasurementsForExam(long perioExamNum) {
			return Task.FromResult(new List<PerioMeasureX>());
		}

		public Task<List<PerioExamX>> GetPerioExamsForPatient(long patNum) {
			// Always returns two exams for the requested patient: exam 1 dated six months ago and
			// exam 2 dated today.
			return Task.FromResult(new List<PerioExamX>() { 
				new PerioExamX() { PatNum=patNum,ExamDate=DateTime.Today.AddMonths(-6),ProvNum=1,ProvDesc="Provider 1",PerioExamNum=1,
					Note="Patient had magnificent teeth.",
					Provider=new ProviderX() { ProvNum=1,PreferredName="Provider Demo",FName="Provider",LName="Demo" }
				},
				new PerioExamX() { PatNum=patNum,ExamDate=DateTime.Today,ProvNum=1,ProvDesc="Provider 1",PerioExamNum=2,
					Note="Patient was exceptionally receptive.",
					Provider=new ProviderX() { ProvNum=1,PreferredName="Provider Demo",FName="Provider",LName="Demo" }
				}
			});
		}

		public Task SaveMeasurementsForExam(long perioExamNum,List<PerioMeasureX> listMeasurements) {
			return Task.FromResult(new Task(() => { }));
		}

		public Task<long> CreatePerioChartPdf(long patNum,long perioExam) {
			throw new NotImplementedException();
		}

		public Task<PerioExamXAndMeasureX> GetPerioExamXAndMeasureX(long perioExamNum) {
			// Ignores perioExamNum and always returns exam 2 for patient 1 with an empty
			// measurement list. This matches the second exam from GetPerioExamsForPatient when
			// patNum is 1.
			return Task.FromResult(new PerioExamXAndMeasureX(new PerioExamX() {
					PatNum=1,ExamDate=DateTime.Today,ProvNum=1,ProvDesc="Provider 1",PerioExamNum=2,
					Note="Patient was exceptionally receptive.",
					Provider=new ProviderX() { ProvNum=1,PreferredName="Provider Demo",FName="Provider",LName="Demo" }
				}
				,new List<PerioMeasureX>())
			);
		}
	}
}
