/*
 * Answers patient requests without a server. Pictures come back empty, eRx is refused, and
 * single-patient lookups search a fixed list of four patients.
 */
using PritaVia.Base;
using PritaVia.Shared;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tuple=System.Tuple;
namespace PritaVia.Shared.MobileWeb {
	public partial class PatientInfoDemo:DemoAbs,IPatientInfo,IInjectionWeb,IInjection {
		/// <summary>
		/// Returns a completed task holding null, so awaiting it yields no picture.
		/// </summary>
		public Task<Tuple<byte[],string>> GetPatientPicture(long patNum,string previousPatPicName) {
			return Task.FromResult<Tuple<byte[],string>>(null);
		}
		
		public Task<string> GetDoseSpotUrlForPat(long patNum) {
			// Not async, so the exception is thrown at the call itself, not when the task is
			// awaited.
			throw new XamException("Cannot access eRx in Demo mode. Sorry!");
		}
		
		public async Task<PatientX> GetPatient(long patNum) {
			// The list is built again on each call, and an unknown number yields null.
			return GetDemoPats().FirstOrDefault(x=>x.PatNum==patNum);
		}
		
		private List<PatientX> GetDemoPats() {
			return new List<PatientX>() {
				new PatientX() { PatNum=1,LName="Smith",FName="John" },
				new PatientX() { PatNum=2,LName="Jones",FName="Abigail" },
				new PatientX() { PatNum=3,LName="Doe",FName="Jane" },
				new PatientX() { PatNum=4,LName="Doe",FName="John" }
			};
		}
	}
}
