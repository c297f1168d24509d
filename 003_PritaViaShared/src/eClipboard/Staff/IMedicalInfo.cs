/*
 * Refreshes a patient's medical info module for a user, returns the module data without awaiting,
 * and saves it back.
 */
using PritaVia.Base;
using RenneRen;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
	public interface IMedicalInfo : IInjectionWeb
	{
		/// <summary>
		/// Both include flags default to false.
		/// </summary>
		Task<MedicalInfoModuleDataX> RefreshModuleData(long patNum, long userNum, bool includeDiscontinuedMedPats = false, bool includeInactiveAllergies = false);

		MedicalInfoModuleDataX GetModuleDataInst();

		Task<MedicalInfoModuleDataX> SaveMedicalInfoModuleData(MedicalInfoModuleDataX medicalInfoModuleDataX);
	}
}
