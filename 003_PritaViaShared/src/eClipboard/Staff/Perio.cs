/*
 * Passes each IPerio call straight through to the static PerioExamXsDto methods. Where the DTO
 * needs a user or provider number, it comes from PreferenceXamCache.Inst.CurUserNum unless the
 * caller gives a nonzero override.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using Type = System.Type;

namespace PritaVia.Shared.eClipboard.Staff {
	public class Perio:IPerio {
		/// <summary>
		/// The copy is always made under the current user, since this method takes no override.
		/// </summary>
		public Task<PerioExamX> CreateCopyExam(long existingExamNum) {
			return PerioExamXsDto.CreateCopyExam_19_4_1(PreferenceXamCache.Inst.CurUserNum,existingExamNum);
		}

		public Task<PerioExamX> CreateNewExam(long patNum,long userNumOverride=0) {
			// An override of 0 means use the current user. For example, CreateNewExam(5) sends
			// CurUserNum, while CreateNewExam(5,12) sends 12 as the provider.
			long provNumToUse=userNumOverride;
			if(provNumToUse==0) {
				provNumToUse=PreferenceXamCache.Inst.CurUserNum;
			}
			return PerioExamXsDto.CreateExamForPatient_19_4_1(provNumToUse,patNum);
		}

		public Task DeleteExam(long perioExamNum,long userNumOverride=0) {
			// Same zero-means-current-user rule as CreateNewExam, but here the user number goes
			// second, after the exam number.
			long userNumToUse=userNumOverride;
			if(userNumToUse==0) {
				userNumToUse=PreferenceXamCache.Inst.CurUserNum;
			}
			return PerioExamXsDto.DeleteExam_19_4_1(perioExamNum,userNumToUse);
		}

		public Task<List<PerioMeasureX>> GetMeasurementsForExam(long perioExamNum) {
			// The DTO's task is returned as is without awaiting, as in the rest of this class.
			return PerioExamXsDto.GetPerioMeasurementForExam_19_4_1(perioExamNum);
		}

		public Task<List<PerioExamX>> GetPerioExamsForPatient(long patNum) {
			return PerioExamXsDto.GetPerioExamsForPatient_19_4_1(patNum);
		}

		public Task SaveMeasurementsForExam(long perioExamNum,List<PerioMeasureX> listMeasurements) {
			return PerioExamXsDto.SaveMeasurementsForExam_19_4_1(perioExamNum,listMeasurements);
		}

		public Task<long> CreatePerioChartPdf(long patNum,long perioExamNum) {
			return PerioExamXsDto.CreatePerioChartPdf_21_4_1(patNum,perioExamNum);
		}

		public Task<PerioExamXAndMeasureX> GetPerioExamXAndMeasureX(long perioExamNum) {
			return PerioExamXsDto.GetPerioExamXAndMeasureX_21_4_1(perioExamNum);
		}
	}
}
