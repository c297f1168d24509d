using System.Threading.Tasks;
using RenneRen;

namespace PritaVia.Shared.MobileWeb {
	///<summary>The member of the live patient service that IPatientInfo names and part 006's piece lacks.</summary>
	public partial class PatientInfo {
		///<summary>The patient as the server holds it now.</summary>
		public Task<PatientX> GetPatient(long patNum) {
			return PatientXsDto.GetPatient_21_4_1(patNum);
		}
	}
}
