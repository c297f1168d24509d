/*
 * Declares asynchronous periodontal exam calls keyed by long exam numbers: list a patient's exams,
 * create, copy or delete one, read and save its measurements, and build a chart PDF that yields a
 * long.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	public interface IPerio:IInjectionWeb {
		Task<List<PerioExamX>> GetPerioExamsForPatient(long patNum);
		Task DeleteExam(long perioExamNum, long userNumOverride=0);
		Task<List<PerioMeasureX>> GetMeasurementsForExam(long perioExamNum);
		Task<PerioExamX> CreateNewExam(long patNum, long userNumOverride=0);
		Task<PerioExamX> CreateCopyExam(long existingExamNum);
		Task SaveMeasurementsForExam(long perioExamNum, List<PerioMeasureX> listMeasurements);
		Task<long> CreatePerioChartPdf(long pat, long perioExamNum);
		Task<PerioExamXAndMeasureX> GetPerioExamXAndMeasureX(long perioExamNum);
	}
}
