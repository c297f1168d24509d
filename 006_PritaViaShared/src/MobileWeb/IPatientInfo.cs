/*
 * Injectable asynchronous contract for patient data: paged search by text with an amount and
 * offset, loading a patient or their info, fetching a picture with its name, getting a per-patient
 * URL, and updating a patient from new and old copies.
 */
using RenneRen;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PritaVia.Base;

namespace PritaVia.Shared.MobileWeb
{
	public interface IPatientInfo : IInjectionWeb
	{
		Task<List<PatientX>> GetPatientsForSearch(string searchText,int amount,int offset);

		Task<PatientInfoX> GetPatientInfoForPat(PatientX pat);

		Task<Tuple<byte[],string>> GetPatientPicture(long patNum,string previousPatPicName);

		Task<String> GetDoseSpotUrlForPat(long patNum);

		Task<Boolean> UpdatePatient(PatientX patUpdated,PatientX patOld);

		Task<PatientX> GetPatient(long patNum);
	}
}
