/*
 * Serves the calendar page from an in-memory list of generated appointments instead of making
 * server calls. GetApptsForDateRange fills _listApptsCur on the first call that produces any
 * appointments, and later calls reuse it. GetAppt, DeleteAppt, MoveAppt and SaveAppt read and
 * change that same list, so their effects show up in the next range query. MakeNewAppt only builds
 * an object, and it enters the list only when passed to SaveAppt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneRen;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using System.Drawing;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class AppointmentsDemo : IAppointments,IInjectionWeb
	{
		/// <summary>
		/// One generator per instance drives operatory choice, flags, color, lab name and the split
		/// decisions below.
		/// </summary>
		private Random _rand = new Random();
		/// <summary>
		/// Shared by every method here; empty until the first range query adds appointments.
		/// </summary>
		List<AppointmentX> _listApptsCur = new List<AppointmentX>();

		#region Implementation for ICal Page
		///<summary>If start or end time are the minimum/maximum possible values, determines default times based on clinic/practice settings.</summary>
		public async Task<Tuple<DateTime,List<AppointmentModuleDataX>>> GetApptsForDateRange(DateTime dateStart,DateTime dateEnd,List<long> listClinicNums,long aptViewNum) {
			//Only generate a new random set of appointments for each instance of this class (one per app launch).  This keeps data consistent while testing.
			if(_listApptsCur.IsNullOrEmpty()) {
				List<AppointmentX> listAppts = new List<AppointmentX>();
				// Every generated appointment belongs to the demo patient with PatNum 1; First
				// throws if that patient is absent.
				PatientX pat = PatientInfoDemo.GetDemoPats().First(x => x.PatNum==1);
				// Only operatories of the clinic in preferences are used; if there are none, the
				// loop stops at once, the list stays empty, and the next call tries again.
				List<OperatoryX> listOps = Injection.ResolveCache<OperatoryCache>().GetWhere(x => x.ClinicNum==PreferenceXamCache.Inst.ClinicNum);
				for(int i = 0;i < 24;i++) {
					if(listOps.IsNullOrEmpty()) {
						break;
					}
					ProviderX hygUse = Injection.ResolveCache<ProviderCache>().GetRandomItem();
					ProviderX provInit = Injection.ResolveCache<ProviderCache>().GetRandomItem();
					OperatoryX op = listOps[_rand.Next(0,listOps.Count)];
					// One slot per hour from midnight of the start date (today when the start is the
					// minimum date), so at most 24 base appointments, all on that single day.
					DateTime dtAppt = (dateStart.Date==DateTime.MinValue.Date ? DateTime.Today : dateStart.Date).AddHours(i);
					// ClinicNum reads listClinicNums[0], so the caller must pass at least one
					// clinic. AptNum is the list count plus one, which numbers stored appointments
					// 1, 2, 3 in order.
					AppointmentX apptX = new AppointmentX()
					{
						AptDateTime = dtAppt,
						AskedToArriveDateTime = dtAppt.AddMinutes(-15),
						ArrivedDateTime = dtAppt.AddMinutes(-5),
						SeatedDateTime = dtAppt.AddMinutes(1),
						Pattern = $"XXXXXXXXXXXX",
						Status = AptStatus.Scheduled,
						PatNum = pat.PatNum,
						ConfirmedDefNum = Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed).FirstOrDefault().DefNum,
						Operatory = op,
						OperatoryNum = op.OperatoryNum,
						ClinicNum = listClinicNums[0],
						Clinic = Injection.ResolveCache<ClinicCache>().GetOneByPK(listClinicNums[0],true),
						AptNum = listAppts.Count() + 1,
						Provider = provInit,
						ProvNum = provInit.ProvNum,
						Hygienist = hygUse,
						HygNum = hygUse.ProvNum,
						IsASAP = _rand.Next(0,2) == 1 ? true : false,
						IsHygiene = _rand.Next(0,2) == 1 ? true : false,
						ColorOverride = _rand.Next(0,10)==1 ? Color.Teal.ToArgb() : 0,
						IsAppointmentConfirmed = _rand.Next(0,2) == 1 ? true : false,
						AppointmentTypeNum = Injection.ResolveCache<AppointmentTypeCache>().GetAll().First().AppointmentTypeNum,
						AppointmentType = Injection.ResolveCache<AppointmentTypeCache>().GetAll().First(),
						Note = MWLoginDemo.LoremIpsum(1,10,2,5,1),
						LabName = _rand.Next(0,2) == 1 ? "Lab 1" : "Lab 2",
						ProcedureDescription = "Proc Desc",
						ListProceduresOnThisAppointment = new List<ProcedureX>(){ },
						ListApptViewDisplayItems = new List<string>(){$"{pat.LName}, {pat.FName}",AptStatus.Scheduled.ToString(),Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed).FirstOrDefault()?.ItemName },
					};
					// Only hours that pass this roughly one-in-seven test add anything. Half of
					// those store the full appointment; the rest store a half-length pattern
					// twice. For example, with two stored items at hour 3, AptNum 3 is stored at
					// 03:00 and then AptNum 4 at 03:30.
					if(_rand.Next() % 7==0) {
						if(_rand.Next() % 2==0) {
							// Each add stores a Copy() because apptX is changed again for the
							// second half.
							listAppts.Add(apptX.Copy());
							continue;
						}
						apptX.Pattern = $"XXXXXX";
						listAppts.Add(apptX.Copy());
						//second half
						apptX.AptNum = listAppts.Count() + 1;
						apptX.AptDateTime = apptX.AptDateTime.AddMinutes(30);
						listAppts.Add(apptX.Copy());
						continue;
					}
				}
				// Assigned only here, so an empty result leaves the list empty and triggers
				// regeneration next time.
				_listApptsCur = listAppts;
			}
			// Returns DateTime.Now with one entry per operatory and date pair, each holding that
			// group's appointments and an empty blockout list.
			return new Tuple<DateTime,List<AppointmentModuleDataX>>(
			DateTime.Now,
			_listApptsCur.GroupBy(x => new g<long,DateTime>(x.OperatoryNum,x.AptDateTime.Date)).Select(x => new AppointmentModuleDataX()
			{
				OpNum = x.Key.OperatoryNum,
				ApptDate = x.Key.Date,
				ListAppointments = x.ToList(),
				ListBlockouts = new List<BlockoutX>()
			}).ToList());
		}
		public async Task<Tuple<AppointmentX,PatientX>> GetAppt(long aptNum,long aptViewNum) {
			// An unknown AptNum yields a blank appointment, and the patient lookup below may then
			// return null.
			AppointmentX appt = _listApptsCur.FirstOrDefault(x => x.AptNum == aptNum) ?? new AppointmentX();
			PatientX pat = PatientInfoDemo.GetDemoPats().FirstOrDefault(x => x.PatNum==appt.PatNum);
			return Tuple.Create(appt,pat);
		}
		public async Task DeleteAppt(long apptNum) {
			// Removes every entry with this number; an unknown number changes nothing.
			_listApptsCur.RemoveAll(x => x.AptNum==apptNum);
		}
		public async Task<AppointmentX> MoveAppt(AppointmentX appt,DateTime newApptDateTime,long opNumNew) {
			// An AptNum not in the list gives null here, so the assignment below throws.
			AppointmentX apptNew = _listApptsCur.FirstOrDefault(x => x.AptNum == appt.AptNum);
			apptNew.AptDateTime=newApptDateTime;
			apptNew.OperatoryNum=opNumNew;
			apptNew.Operatory=Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNumNew,true);
			return apptNew;
		}

		/// <summary>
		/// Inserts or updates by AptNum and returns apptNew in both cases. A new appointment from
		/// MakeNewAppt has the default AptNum, so a second such save matches the first and updates
		/// it instead of adding.
		/// </summary>
		public async Task<AppointmentX> SaveAppt(AppointmentX apptNew,Dictionary<string,YNU> dictPromptResponses,bool isNewAppointment = false) {
			AppointmentX apptToChange = _listApptsCur.FirstOrDefault(x => x.AptNum == apptNew.AptNum);
			PatientX pat = PatientInfoDemo.GetDemoPats().FirstOrDefault(x => x.PatNum==apptNew.PatNum);
			// The patient must exist in the demo list or this line throws; the status text is
			// always Scheduled, whatever apptNew.Status holds.
			apptNew.ListApptViewDisplayItems = new List<string>(){pat.LName+", "+pat.FName,AptStatus.Scheduled.ToString(),Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed)?.FirstOrDefault()?.ItemName ?? "" };
			if(apptToChange==null) {
				_listApptsCur.Add(apptNew);
			}
			else {
				// The existing entry is updated through CopyTo rather than replaced in the list.
				apptNew.CopyTo(apptToChange);
			}
			return apptNew;
		}

		public async Task<AppointmentX> MakeNewAppt(PatientX pat,DateTime apptDateTime,long opNum,long clinicNum) {
			// The appointment is not added to the list; a null patient gives the PatNum of a blank
			// PatientX.
			return new AppointmentX()
			{
				OperatoryNum=opNum,
				Operatory=Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum,true),
				AptDateTime=apptDateTime,
				PatNum=(pat??new PatientX()).PatNum,
				ClinicNum=clinicNum,
				Clinic=Injection.ResolveCache<ClinicCache>().GetOneByPK(clinicNum,true),
			};
		}
		#endregion
	}
}
