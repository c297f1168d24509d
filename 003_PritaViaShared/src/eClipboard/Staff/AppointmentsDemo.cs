/*
 * AppointmentsDemo serves appointment data from memory instead of a server. The first call to
 * GetApptsForDateRange that finds no stored appointments generates a random set of appointments
 * and keeps it in _listApptsCur. Later calls, along with GetAppt, DeleteAppt, MoveAppt, SaveAppt
 * and GetTodaysApptsForProvider, all read or change that same list. Until GetApptsForDateRange has
 * filled the list, lookups find nothing. MakeNewAppt only builds an appointment, and that
 * appointment joins the list when it is passed to SaveAppt.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Resources.Localization;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class AppointmentsDemo : IAppointments
	{
		Random _rand = new Random();
		/// <summary>
		/// Shared store for every method. GetTodaysApptsForProvider hands out this same list
		/// object, so callers see later changes to it.
		/// </summary>
		List<AppointmentX> _listApptsCur = new List<AppointmentX>();

		public async Task<Tuple<DateTime, List<AppointmentModuleDataX>>> GetApptsForDateRange(DateTime dateStart, DateTime dateEnd, List<long> listClinicNums, long aptViewNum)
		{
			//get stored appointments and provide them
			var listApptModuleData=new List<AppointmentModuleDataX>();
			// Once the list holds anything, the stored appointments are regrouped and the date
			// range, clinics and view are not used. If a generation pass produced nothing, the
			// next call generates again.
			if(!_listApptsCur.IsNullOrEmpty())
			{
				listApptModuleData= _listApptsCur
					.GroupBy(x => new { x.OperatoryNum, Date = x.AptDateTime.Date })
					.Select(x => new AppointmentModuleDataX
					{
						OpNum=x.Key.OperatoryNum,
						ApptDate=x.Key.Date,
						ListAppointments=x.ToList(),
						ListBlockouts=new List<BlockoutX>(),
					})
					.ToList();
				return new Tuple<DateTime, List<AppointmentModuleDataX>>(DateTime.Now, listApptModuleData);
			}
			var retVal = new List<AppointmentX>();
			// First throws if no demo patient has PatNum 1.
			PatientX patCur = PatientInfoDemo.GetDemoPats().First(x => x.PatNum == 1);
			List<OperatoryX> listOps = Injection.ResolveCache<OperatoryCache>().GetWhere(x => x.ClinicNum == PreferenceXamCache.Inst.ClinicNum);
			// Each hour from midnight of dateStart gives one candidate slot, so there are 24 slots
			// in all, for example 00:00 through 23:00.
			for (int i = 0; i < 24; i++)
			{
				// If the current clinic has no operatories, the loop ends at once, and an empty
				// list is stored and returned.
				if (listOps.IsNullOrEmpty())
				{
					break;
				}
				ProviderX hyg = Injection.ResolveCache<ProviderCache>().GetRandomItem();
				ProviderX prov = Injection.ResolveCache<ProviderCache>().GetRandomItem();
				// The upper bound of Random.Next is exclusive, so every index from 0 to Count - 1
				// can be picked.
				OperatoryX op = listOps[_rand.Next(0, listOps.Count)];
				DateTime aptDateTime = dateStart.Date.AddHours(i);
				// listClinicNums must hold at least one entry, because only its first clinic is
				// used. AptNum is the count of appointments so far plus one, so the numbers run 1,
				// 2, 3 in the order they are added.
				AppointmentX apptCur = new AppointmentX
				{
					AptDateTime = aptDateTime,
					AskedToArriveDateTime = aptDateTime.AddMinutes(-15),
					ArrivedDateTime = aptDateTime.AddMinutes(-5),
					SeatedDateTime = aptDateTime.AddMinutes(1),
					Pattern = "XXXXXXXXXXXX",
					Status = AptStatus.Scheduled,
					PatNum = patCur.PatNum,
					ConfirmedDefNum = Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed).FirstOrDefault().DefNum,
					Operatory = op,
					OperatoryNum = op.OperatoryNum,
					ClinicNum = listClinicNums[0],
					Clinic = Injection.ResolveCache<ClinicCache>().GetOneByPK(listClinicNums[0]),
					AptNum = retVal.Count + 1,
					Provider = prov,
					ProvNum = prov.ProvNum,
					Hygienist = hyg,
					HygNum = hyg.ProvNum,
					IsASAP = _rand.Next(0, 2) == 1,
					IsHygiene = _rand.Next(0, 2) == 1,
					ColorOverride = (_rand.Next(0, 10) == 1) ? (System.Drawing.Color.Teal.ToArgb()) : 0,
					IsAppointmentConfirmed = _rand.Next(0, 2) == 1,
					AppointmentTypeNum = Injection.ResolveCache<AppointmentTypeCache>().GetAll().First().AppointmentTypeNum,
					AppointmentType = Injection.ResolveCache<AppointmentTypeCache>().GetAll().First(),
					Note = MWLoginDemo.LoremIpsum(1, 10, 2, 5, 1),
					LabName = (_rand.Next(0, 2) == 1) ? "Lab 1" : "Lab 2",
					ProcedureDescription = "Proc Desc",
					ListProceduresOnThisAppointment = new List<ProcedureX>(),
					ListApptViewDisplayItems = new List<string>
					{
						patCur.LName + ", " + patCur.FName,
						AptStatus.Scheduled.ToString(),
						Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed).FirstOrDefault().ItemName,
					}
				};
				// About one slot in seven gets an appointment, and each chosen slot then has an
				// even chance of being regular or split.
				if ((_rand.Next()) % 7 == 0) //dont make an appointment every hour
				{
					if ((_rand.Next()) % 2 == 0) //make a regular appointment
					{
						retVal.Add(apptCur.Copy());
					}
					else //make a PP appointment
					{
						// A split slot adds two shorter appointments. For example, if two
						// appointments already exist, a 09:00 slot adds AptNum 3 at 09:00 and
						// AptNum 4 at 09:30.
						apptCur.Pattern = "XXXXXX";
						retVal.Add(apptCur.Copy());
						apptCur.AptNum = retVal.Count + 1;
						apptCur.AptDateTime = apptCur.AptDateTime.AddMinutes(30);
						retVal.Add(apptCur.Copy());
					}
				}
			}
			_listApptsCur = retVal;//store these new appointments
			return new Tuple<DateTime, List<AppointmentModuleDataX>>(DateTime.Now, 
				_listApptsCur
					.GroupBy(x => new { x.OperatoryNum, Date = x.AptDateTime.Date })
					.Select(x => new AppointmentModuleDataX
					{
						OpNum = x.Key.OperatoryNum,
						ApptDate = x.Key.Date,
						ListAppointments = x.ToList(),
						ListBlockouts = new List<BlockoutX>(),
					})
					.ToList());
		}

		public async Task<Tuple<AppointmentX, PatientX>> GetAppt(long aptNum, long aptViewNum)
		{
			// An unknown aptNum yields a blank appointment. The patient is null when no demo
			// patient matches the appointment's PatNum.
			var appt = _listApptsCur.FirstOrDefault(x => x.AptNum == aptNum) ?? new AppointmentX();
			PatientX pat = PatientInfoDemo.GetDemoPats().FirstOrDefault(x => x.PatNum == appt.PatNum);
			return Tuple.Create(appt, pat);
		}

		public async Task DeleteAppt(long apptNum)
		{
			_listApptsCur.RemoveAll(x => x.AptNum == apptNum);
		}

		public async Task<AppointmentX> MoveAppt(AppointmentX appt, DateTime newApptDateTime, long opNumNew)
		{
			// The appointment must already be in the stored list, since the match is changed in
			// place and returned.
			var apptCur = _listApptsCur.FirstOrDefault(x => x.AptNum == appt.AptNum);
			apptCur.AptDateTime = newApptDateTime;
			apptCur.OperatoryNum = opNumNew;
			apptCur.Operatory = Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNumNew);
			return apptCur;
		}

		public async Task<AppointmentX> SaveAppt(AppointmentX apptNew, Dictionary<string, YNU> dictPromptResponses, bool isNewAppointment = false)
		{
			// Saving upserts by AptNum: a match is overwritten from apptNew, and otherwise apptNew
			// itself is added.
			var classWide = _listApptsCur.FirstOrDefault(x => x.AptNum == apptNew.AptNum);
			PatientX patCur = PatientInfoDemo.GetDemoPats().FirstOrDefault(x => x.PatNum == apptNew.PatNum);
			// The display items are rebuilt on every save. An unmatched patient or a missing
			// confirmation definition shows as an empty string.
			apptNew.ListApptViewDisplayItems = new List<string>
			{
				patCur == null ? "" : patCur.LName + ", " + patCur.FName,
				AptStatus.Scheduled.ToString(),
				(Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed)?.FirstOrDefault()?.ItemName)??""
			};
			if (classWide == null) //add it to the locally stored appointments
			{
				_listApptsCur.Add(apptNew);
			}
			else
			{
				apptNew.CopyTo(classWide);
			}
			return apptNew;
		}

		public async Task<AppointmentX> MakeNewAppt(PatientX pat, DateTime apptDateTime, long opNum, long clinicNum)
		{
			// A null pat gives the PatNum of a fresh PatientX.
			var apptCur = new AppointmentX
			{
				OperatoryNum = opNum,
				Operatory = Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum), //this has to be updated locally because the server wont have it, only the client
				AptDateTime = apptDateTime,
				PatNum = (pat ?? new PatientX()).PatNum,
				ClinicNum = clinicNum,
				Clinic = Injection.ResolveCache<ClinicCache>().GetOneByPK(clinicNum), //this has to be updated locally because the server wont have it, only the client
			};
			return apptCur;
		}

		public Task<List<AppointmentX>> GetTodaysApptsForProvider(long provNum)
		{
			return Task.FromResult(_listApptsCur);
		}
	}
}
