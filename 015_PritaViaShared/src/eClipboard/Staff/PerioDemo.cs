/*
 * Demo perio service that returns fixed sample exams for patient 1 and provider 1 and keeps no
 * state between calls. Saves and deletes are discarded, and measurement lists are always empty.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	/// <summary>
	/// Demo perio service. Every Task here is started with Task.Run, so awaiting
	/// one completes without the caller starting it.
	/// </summary>
	public class PerioDemo:IPerio {
		/// <summary>
		/// The copy's number is the source number plus one, so copying exam 1 yields exam 2. Its
		/// other fields, including a date six months back, are fixed rather than copied.
		/// </summary>
		public Task<PerioExamX> CreateCopyExam(long existingExamNum) {
			return Task.Run<PerioExamX>(()=>new PerioExamX {
				PatNum = 1,
				ExamDate = DateTime.Today.AddMonths(-6),
				ProvNum = 1,
				ProvDesc = "Provider 1",
				PerioExamNum = existingExamNum+1,
				Note = "Patient had magnificent teeth.",
				Provider = new ProviderX {
					ProvNum = 1,
					PreferredName = "Provider Demo",
					FName = "Provider",
					LName = "Demo"
				}
			});
		}
		/// <summary>
		/// Ignores both arguments: the result always has patient 1 and exam number 1.
		/// </summary>
		public Task<PerioExamX> CreateNewExam(long patNum,long userNumOverride) {
			return Task.Run<PerioExamX>(()=> new PerioExamX {
				PatNum = 1,
				ExamDate = DateTime.Today.AddMonths(-6),
				ProvNum=1,
				ProvDesc="Provider 1",
				PerioExamNum=1,
				Note="Patient had magnificent teeth.",
				Provider = new ProviderX {
					ProvNum=1,
					PreferredName="Provider Demo",
					FName="Provider",
					LName="Demo"
				}
			});
		}

		public Task DeleteExam(long perioExamNum,long userNumOverride) {
			return Task.Run(()=>{});
		}

		public Task<List<PerioMeasureX>> GetMeasurementsForExam(long perioExamNum) {
			return Task.Run<List<PerioMeasureX>>(()=>new List<PerioMeasureX>());
		}

		/// <summary>
		/// Ignores patNum and returns exam 1, dated six months ago, and exam 2, dated today.
		/// </summary>
		public Task<List<PerioExamX>> GetPerioExamsForPatient(long patNum) {
			return Task.Run<List<PerioExamX>>(()=>new List<PerioExamX> {
				new PerioExamX {
					PatNum = 1,
					ExamDate = DateTime.Today.AddMonths(-6),
					ProvNum = 1,
					ProvDesc = "Provider 1",
					PerioExamNum = 1,
					Note = "Patient had magnificent teeth.",
					Provider = new ProviderX {
						ProvNum = 1,
						PreferredName = "Provider Demo",
						FName = "Provider",
						LName = "Demo"
					}
				},
				new PerioExamX {
					PatNum = 1,
					ExamDate = DateTime.Today,
					ProvNum = 1,
					ProvDesc = "Provider 1",
					PerioExamNum = 2,
					Note = "Patient was exceptionally receptive.",
					Provider = new ProviderX {
						ProvNum = 1,
						PreferredName = "Provider Demo",
						FName = "Provider",
						LName = "Demo"
					}
				}
			});
		}

		public Task SaveMeasurementsForExam(long perioExamNum,List<PerioMeasureX> listMeasurements) {
			return Task.Run(()=>{ });
		}

		/// <summary>
		/// Throws at call time, before any task is created.
		/// </summary>
		public Task<long> CreatePerioChartPdf(long patNum, long perioExam) {
			throw new XamException("Cannot create a perio chart in Demo mode. Sorry!");
		}

		/// <summary>
		/// Ignores perioExamNum and pairs the same exam 2 that GetPerioExamsForPatient lists with
		/// an empty measurement list.
		/// </summary>
		public Task<PerioExamXAndMeasureX> GetPerioExamXAndMeasureX(long perioExamNum) {
			return Task.Run<PerioExamXAndMeasureX>(()=>new PerioExamXAndMeasureX(new PerioExamX {
				PatNum = 1,
				ExamDate = DateTime.Today,
				ProvNum = 1,
				ProvDesc = "Provider 1",
				PerioExamNum = 2,
				Note = "Patient was exceptionally receptive.",
				Provider = new ProviderX {
					ProvNum = 1,
					PreferredName = "Provider Demo",
					FName = "Provider",
					LName = "Demo"
				}
			},new List<PerioMeasureX> {

			}));
		}
	}
}
