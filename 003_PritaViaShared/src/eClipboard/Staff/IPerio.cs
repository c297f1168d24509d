/*
 * Lists a patient's periodontal exams, creates new or copied exams, deletes exams, reads and saves
 * measurements, and builds a chart PDF whose number is returned.
 */
using PritaVia.Base;
using RenneRen;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
	public interface IPerio : IInjectionWeb
	{
		Task<List<PerioExamX>> GetPerioExamsForPatient(long patNum);

		/// <summary>
		/// userNumOverride defaults to 0 here and in CreateNewExam.
		/// </summary>
		Task DeleteExam(long perioExamNum, long userNumOverride = 0);

		Task<List<PerioMeasureX>> GetMeasurementsForExam(long perioExamNum);

		Task<PerioExamX> CreateNewExam(long patNum, long userNumOverride = 0);

		Task<PerioExamX> CreateCopyExam(long existingExamNum);

		Task SaveMeasurementsForExam(long perioExamNum, List<PerioMeasureX> listMeasurements);

		Task<long> CreatePerioChartPdf(long pat, long perioExamNum);

		/// <summary>
		/// Returns the exam and its measurements together in one object.
		/// </summary>
		Task<PerioExamXAndMeasureX> GetPerioExamXAndMeasureX(long perioExamNum);
	}
}
