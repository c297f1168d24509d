/*
 * Holds a patient's medical info module data. MedicalInfo loads and saves it through server DTO
 * calls and keeps the latest result in one static field shared by every instance;
 * GetModuleDataInst reads that field without contacting the server. MedicalInfoDemo throws
 * DemoModeUnsupported from every member.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.Pages.Common;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class MedicalInfo : IMedicalInfo
	{
		/// <summary>
		/// Static, so all callers see the last loaded or saved data; it stays null until a refresh
		/// or save completes.
		/// </summary>
		private static MedicalInfoModuleDataX _inst;
		public static MedicalInfoModuleDataX Inst { get => _inst; set => _inst=value; }
		/*************************************************************************************************************************/

		#region Main Screen

		public async Task<MedicalInfoModuleDataX> RefreshModuleData(long patNum, long userNum, bool includeDiscontinuedMedPats = false, bool includeInactiveAllergies = false)
		{
			// Both inclusion flags go to the server unchanged; each defaults to false.
			Inst=await MedicalInfoModuleDataXsDto.GetMedicalInfoModuleData_22_4_1(patNum,userNum,includeDiscontinuedMedPats,includeInactiveAllergies);
			return Inst;
		}

		public MedicalInfoModuleDataX GetModuleDataInst()
		{
			return Inst;
		}

		public async Task<MedicalInfoModuleDataX> SaveMedicalInfoModuleData(MedicalInfoModuleDataX medicalInfoModuleDataX)
		{
			// The cache takes what the server returns after saving, not the object passed in.
			Inst=await MedicalInfoModuleDataXsDto.SaveMedicalInfoModuleData_22_4_1(medicalInfoModuleDataX);
			return Inst;
		}

		#endregion
	}

	internal class MedicalInfoDemo : DemoAbs, IMedicalInfo
	{
		#region Main Screen

		public Task<MedicalInfoModuleDataX> RefreshModuleData(long patNum, long userNum, bool includeDiscontinuedMedPats = false, bool includeInactiveAllergies = false)
		{
			throw new XamException("Demo mode currently doesn't Medical.",EServiceLogEnumX.eServiceAction.DemoModeUnsupported);
		}

		public MedicalInfoModuleDataX GetModuleDataInst()
		{
			throw new XamException("Demo mode currently doesn't Medical.",EServiceLogEnumX.eServiceAction.DemoModeUnsupported);
		}

		public Task<MedicalInfoModuleDataX> SaveMedicalInfoModuleData(MedicalInfoModuleDataX medicalInfoModuleDataX)
		{
			throw new XamException("Demo mode currently doesn't Medical.",EServiceLogEnumX.eServiceAction.DemoModeUnsupported);
		}

		#endregion

		
	}
}
