/*
 * Searches patients by text with a limit, fetches one by number, and runs UnitTestInCloud, which
 * returns a bool.
 */
using System.Collections.Generic;
using PritaVia.Base;
using RenneRen;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
	public interface IPatient : IInjectionWeb
	{
		Task<List<PatientX>> GetPatientListForSearchBox(string searchText, int limit);
		Task<PatientX> GetPat(long pat);
		Task<bool> UnitTestInCloud();
	}
}
