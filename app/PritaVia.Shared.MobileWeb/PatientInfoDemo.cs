using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneRen;

namespace PritaVia.Shared.MobileWeb {
	///<summary>The members of the demo patient service that IPatientInfo names and part 006's piece lacks, over its demo patients.</summary>
	public partial class PatientInfoDemo {
		///<summary>The demo patients whose first and last name, run together, hold the search text (all of them for none), from offset on, at most amount.</summary>
		public async Task<List<PatientX>> GetPatientsForSearch(string searchText,int amount,int offset) {
			return GetDemoPats().Where(x => (x.FName+x.LName).ToLower().Contains(searchText?.ToLower()??"")).Skip(offset).Take(amount).ToList();
		}

		///<summary>A fixed appointment today, allergy and prescription for the given patient.</summary>
		public async Task<PatientInfoX> GetPatientInfoForPat(PatientX pat) {
			return new PatientInfoX {
				ListAllergies=new List<AllergyX> { new AllergyX { AllergyNum=1,IsActive=true,AllergyDefDescription="Peanut",Reaction="Hives" } },
				ListAppointments=new List<AppointmentX> { new AppointmentX { AptNum=1,PatNum=pat.PatNum,AptDateTime=DateTime.Today.AddHours(9),Pattern="XXXXXXXXXXXX",
					Status=AptStatus.Scheduled,ProcedureDescription="Exam, Cleaning",Note="Checkup",ListProceduresOnThisAppointment=new List<ProcedureX>() } },
				ListPrescriptions=new List<RxPatX> { new RxPatX { RxDateStart=DateTime.Today,DispenseAmount="10",RxNum=1,DrugName="Advil",PatNum=pat.PatNum } },
				Patient=pat
			};
		}

		///<summary>Demo mode keeps nothing: the edit is accepted and later reads give the demo patient as it was.</summary>
		public async Task<bool> UpdatePatient(PatientX patUpdated,PatientX patOld) {
			return true;
		}
	}
}
