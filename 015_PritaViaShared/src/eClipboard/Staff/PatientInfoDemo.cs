/*
 * Demo patient service built on four fixed patients from GetDemoPats, rebuilt on every call.
 * Updates report success but are not stored.
 */
using RenneRen;
using System.Threading.Tasks;
using System.Collections.Generic;
using PritaVia.Base;
using System;
using System.Linq;

namespace PritaVia.Shared.eClipboard.Staff {
	public class PatientInfoDemo:DemoAbs,IPatientInfo {
		/// <summary>
		/// Returns pat together with one allergy, one prescription dated today and no appointments.
		/// A null pat throws inside this async method, so the fault arrives through the task.
		/// </summary>
		public async Task<PatientInfoX> GetPatientInfoForPat(PatientX pat) {
			return new PatientInfoX {
				ListAllergies = new List<AllergyX> {
					new AllergyX {
						AllergyNum = 1,
						IsActive = true,
						AllergyDefDescription="Peanut",
						Reaction="Hives"
					}
				},
				ListAppointments = new List<AppointmentX>(),
				ListPrescriptions = new List<RxPatX> {
					new RxPatX {
						RxDateStart = DateTime.Today,
						DispenseAmount="10",
						RxNum=1,
						DrugName="Advil",
						PatNum=pat.PatNum
					}
				},
				Patient = pat
			};
		}

		public Task<Tuple<byte[],string>> GetPatientPicture(long patNum,string previousPatPicName) {
			// Returns a completed Task holding null, so awaiting it yields no picture.
			return Task.FromResult<Tuple<byte[],string>>(null);
		}

		/// <summary>
		/// amount and offset are ignored. First and last names are joined with no space and
		/// lowercased before the substring test. So "doe" finds both Does, "nsm" finds John Smith
		/// and "john smith" finds no one. A null search becomes "", which returns all four.
		/// </summary>
		public async Task<List<PatientX>> GetPatientsForSearch(string searchText,int amount,int offset) {
			return GetDemoPats().Where(x=> (x.FName+x.LName).ToLower().Contains(searchText?.ToLower()??"")).ToList();
		}

		/// <summary>
		/// Not async, so the exception is thrown at the call itself, before any task exists; the
		/// sync method at the end of the class behaves the same way.
		/// </summary>
		public Task<string> GetDoseSpotUrlForPat(long patNum,long provNum) {
			throw new XamException("Cannot access eRx in Demo mode. Sorry!");
		}

		public async Task<bool> UpdatePatient(PatientX patUpdated,PatientX patOld,long userNum=0) {
			return true;
		}

		/// <summary>
		/// Returns null for an unknown number.
		/// </summary>
		public async Task<PatientX> GetPatient(long patNum) {
			return GetDemoPats().FirstOrDefault(x=>x.PatNum==patNum);
		}

		public static List<PatientX> GetDemoPats() {
			return new List<PatientX> {
				new PatientX {
					PatNum = 1,
					LName = "Smith",
					FName = "John"
				},
				new PatientX {
					PatNum = 2,
					LName = "Jones",
					FName = "Abigail"
				},
				new PatientX {
					PatNum = 3,
					LName = "Doe",
					FName = "Jane"
				},
				new PatientX {
					PatNum = 4,
					LName = "Doe",
					FName = "John"
				}
			};
		}

		public Task<bool> SyncChangesFromDoseSpot(long patNum) {
			throw new XamException("Cannot access eRx in Demo mode. Sorry!");
		}
	}
}
