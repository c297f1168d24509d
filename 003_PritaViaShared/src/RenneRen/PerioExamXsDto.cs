using System.Collections.Generic;
using System.Threading.Tasks;
using WeldaNex;
using PritaVia.Base;

namespace RenneRen
{
	///<summary>Simulates the PerioExams class in WeldaNexPritaVia. Partial PerioExams class for calls to the server.</summary>
	public class PerioExamXsDto
	{
		/// <summary>
		/// Copies the exam identified by curExamNum and returns the new exam from the server.
		/// </summary>
		public async static Task<PerioExamX> CreateCopyExam_19_4_1(long userNum,long curExamNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PerioExamXs", "CreateCopyExam_19_4_1", new object[] { userNum,curExamNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<PerioExamX>(dtoString, false);
		}
		/// <summary>
		/// userNum comes first here, but DeleteExam takes perioExamNum before userNum. Both are
		/// longs, so a swap would not be caught by the compiler.
		/// </summary>
		public async static Task<PerioExamX> CreateExamForPatient_19_4_1(long userNum,long patNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PerioExamXs", "CreateExamForPatient_19_4_1", new object[] { userNum,patNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<PerioExamX>(dtoString, false);
		}
		/// <summary>
		/// The long returned is a number produced by the server for the created PDF. Callers should
		/// not treat it as the exam number.
		/// </summary>
		public async static Task<long> CreatePerioChartPdf_21_4_1(long patNum,long perioExamNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PerioExamXs", "CreatePerioChartPdf_21_4_1", new object[] { patNum,perioExamNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<long>(dtoString, false);
		}
		/// <summary>
		/// Note the argument order: perioExamNum, then userNum. The true flag means no return value
		/// is expected.
		/// </summary>
		public async static Task DeleteExam_19_4_1(long perioExamNum,long userNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PerioExamXs", "DeleteExam_19_4_1", new object[] { perioExamNum,userNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data, where there has been no return value typically.
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString, true);
		}
		/// <summary>
		/// Returns the list deserialized from the server reply for the patient.
		/// </summary>
		public async static Task<List<PerioExamX>> GetPerioExamsForPatient_19_4_1(long patNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PerioExamXs", "GetPerioExamsForPatient_19_4_1", new object[] { patNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<List<PerioExamX>>(dtoString, false);
		}
		/// <summary>
		/// A single call returns both the exam and its measurements, rather than the two separate
		/// calls that GetPerioMeasurementForExam needs alongside the exam.
		/// </summary>
		public async static Task<PerioExamXAndMeasureX> GetPerioExamXAndMeasureX_21_4_1(long perioExamNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PerioExamXs", "GetPerioExamXAndMeasureX_21_4_1", new object[] { perioExamNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<PerioExamXAndMeasureX>(dtoString, false);
		}
		/// <summary>
		/// Only the measurements are returned, without the exam itself.
		/// </summary>
		public async static Task<List<PerioMeasureX>> GetPerioMeasurementForExam_19_4_1(long perioExamNum)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PerioExamXs", "GetPerioMeasurementForExam_19_4_1", new object[] { perioExamNum },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data
			return await ProcessXamarin.ProcessOrThrowRequest<List<PerioMeasureX>>(dtoString, false);
		}
		/// <summary>
		/// The whole listMeasurements is serialized in one request. With the true flag, no return
		/// value is expected, and a failure throws.
		/// </summary>
		public async static Task SaveMeasurementsForExam_19_4_1(long perioExamNum,List<PerioMeasureX> listMeasurements)
		{
			// create dtoX
			string dtoString = XamConvert.SerializeObject<XamarinRequest>(new XamarinRequest("ZenveLinalWebCore.PerioExamXs", "SaveMeasurementsForExam_19_4_1", new object[] { perioExamNum,listMeasurements },
				   PersistentProperties.RegKeyNum, PersistentProperties.ClinicNumLogin, PersistentProperties.RequestKey, PersistentProperties.DoCompressDTO));

			//Call needed web api for data, where there has been no return value typically.
			await ProcessXamarin.ProcessOrThrowRequest<string>(dtoString, true);
		}
	}
}
