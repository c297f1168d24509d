/*
 * Live perio exam service: each method returns, without awaiting, the task from a versioned static
 * PerioExamXsDto call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;

using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	public class Perio : IPerio {

		public Task<PerioExamX> CreateCopyExam(long existingExamNum) {
			return PerioExamXsDto.CreateCopyExam_19_4_1(PreferenceXamCache.Inst.CurUserNum,existingExamNum);
		}

		/// <summary>
		/// An override of 0 means the signed-in user from PreferenceXamCache.Inst; any other value
		/// is passed through. DeleteExam resolves its user the same way, while CreateCopyExam
		/// always takes the user from the cache.
		/// </summary>
		public Task<PerioExamX> CreateNewExam(long patNum,long userNumOverride=0) {
			var userNum = userNumOverride;
			if(userNum == 0) {
				userNum = PreferenceXamCache.Inst.CurUserNum;
			}
			return PerioExamXsDto.CreateExamForPatient_19_4_1(userNum,patNum);
		}

		public Task DeleteExam(long perioExamNum,long userNumOverride=0) {
			var userNum = userNumOverride;
			if(userNum == 0) {
				userNum = PreferenceXamCache.Inst.CurUserNum;
			}
			return PerioExamXsDto.DeleteExam_19_4_1(perioExamNum,userNum);
		}

		public Task<List<PerioMeasureX>> GetMeasurementsForExam(long perioExamNum) {
			return PerioExamXsDto.GetPerioMeasurementForExam_19_4_1(perioExamNum);
		}
		public Task<List<PerioExamX>> GetPerioExamsForPatient(long patNum) {
			return PerioExamXsDto.GetPerioExamsForPatient_19_4_1(patNum);
		}

		public Task SaveMeasurementsForExam(long perioExamNum,List<PerioMeasureX> listMeasurements) {
			return PerioExamXsDto.SaveMeasurementsForExam_19_4_1(perioExamNum,listMeasurements);
		}

		public Task<long> CreatePerioChartPdf(long patNum, long perioExamNum) {
			return PerioExamXsDto.CreatePerioChartPdf_21_4_1(patNum, perioExamNum);
		}

		public Task<PerioExamXAndMeasureX> GetPerioExamXAndMeasureX(long perioExamNum) {
			return PerioExamXsDto.GetPerioExamXAndMeasureX_21_4_1(perioExamNum);
		}
	}
}
