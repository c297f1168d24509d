/*
 * Builds a fake, in-memory appointment schedule and serves later reads, deletes, moves and saves
 * from that same list. GetApptsForDateRange fills _listApptsCur when it is empty. While the list
 * holds anything, later calls ignore the date range and clinic arguments and regroup the stored
 * list. GetAppt, DeleteAppt, MoveAppt and SaveAppt find entries by AptNum, so they only see
 * appointments after a range call has filled the list. Results are grouped per operatory and
 * calendar day, each with an empty blockout list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;

using RenneRen;
using WeldaNex.LorraRen.AlvoRoDtos;

namespace PritaVia.Shared.eClipboard.Staff {
  /// <summary>
  /// A datalayer for the Appointments module specific to the web. See <see cref="IAppointments"/> for documentation.
  /// </summary>
  public class AppointmentsDemo : IAppointments,IInjectionWeb,IInjection {
    private Random _rand=new Random();
    /// <summary>
    /// Shared state for every method here; an empty list means the next range call generates a new
    /// schedule.
    /// </summary>
    private List <AppointmentX> _listApptsCur=new List<AppointmentX>();

    public async Task<Tuple<DateTime,List <AppointmentModuleDataX>>> GetApptsForDateRange(DateTime dateStart,DateTime dateEnd,List<long> listClinicNums,long aptViewNum)
    {
        // Deleting every appointment empties the list, so the next call regenerates it instead of
        // returning the stored one.
        if(!_listApptsCur.IsNullOrEmpty())
        {
            return new Tuple<DateTime,List <AppointmentModuleDataX>>(DateTime.Now,_listApptsCur.GroupBy(x => new { x.OperatoryNum , x.AptDateTime.Date }).Select(x => new AppointmentModuleDataX { 
                OpNum=x.Key.OperatoryNum,
                ApptDate=x.Key.Date,
                ListAppointments=x.ToList(),
                ListBlockouts=new List<BlockoutX>(),
            }).ToList());
        }
        List <AppointmentX> listAppts=new List<AppointmentX>();
        PatientX pat=PatientInfoDemo.GetDemoPats().First(x => x.PatNum==1);
        List <OperatoryX> listOps=Injection.ResolveCache<OperatoryCache>().GetWhere(x => x.ClinicNum==PreferenceXamCache.Inst.ClinicNum);
        // One candidate slot per hour of dateStart's day, from 0:00 to 23:00. Only the slots that
        // pass the one-in-seven check below are kept.
        for(int i=0;i<24;i++)
        {
            // With no operatories for the current clinic, nothing is generated. The empty result
            // is stored, so the next call tries again.
            if(listOps.IsNullOrEmpty())
            {
                break;
            }
            ProviderX hyg=Injection.ResolveCache<ProviderCache>().GetRandomItem();
			ProviderX prov=Injection.ResolveCache<ProviderCache>().GetRandomItem();
            OperatoryX op=listOps[_rand.Next(0,listOps.Count)];
			// For example, i=9 gives an appointment at 9:00 on dateStart, asked to arrive at 8:45,
			// arrived at 8:55 and seated at 9:01.
			DateTime apptDate=dateStart.Date.AddHours(i);
			AppointmentX appt=new AppointmentX() { 
				AptDateTime=apptDate, 
				AskedToArriveDateTime=apptDate.AddMinutes(-15), 
				ArrivedDateTime=apptDate.AddMinutes(-5), 
				SeatedDateTime=apptDate.AddMinutes(1),
				Pattern="XXXXXXXXXXXX",
                Status=AptStatus.Scheduled,
				PatNum=pat.PatNum,
				ConfirmedDefNum=Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed).FirstOrDefault().DefNum,
				Operatory=op,
				OperatoryNum=op.OperatoryNum,
                ClinicNum=listClinicNums[0],
                Clinic=Injection.ResolveCache<ClinicCache>().GetOneByPK(listClinicNums[0]),
				AptNum=listAppts.Count+1,
				Provider=prov,
				ProvNum=prov.ProvNum,
				Hygienist=hyg,
				HygNum=hyg.ProvNum,
                IsASAP=_rand.Next(0,2)==1,
				IsHygiene=_rand.Next(0,2)==1,
				ColorOverride=_rand.Next(0,10)==1 ? Color.Teal.ToArgb() : 0, //~10% chance to be teal
				IsAppointmentConfirmed=_rand.Next(0,2)==1,
				AppointmentTypeNum=Injection.ResolveCache<AppointmentTypeCache>().GetAll().First().AppointmentTypeNum,
				AppointmentType=Injection.ResolveCache<AppointmentTypeCache>().GetAll().First(),
				Note=MWLoginDemo.LoremIpsum(1,10,2,5,1),
				LabName=_rand.Next(0,2)==1 ? "Lab 1" : "Lab 2",
				ProcedureDescription="Proc Desc",
                ListApptViewDisplayItems=new List<String> {
                    pat.LName+", "+pat.FName,
                    AptStatus.Scheduled.ToString(),
                    Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed).FirstOrDefault().ItemName
                }
			};
			// Roughly one hour in seven yields appointments.
			if(_rand.Next() % 7==0)
			{
				//Create a broken appointment 50% of the time.
				if(_rand.Next() % 2==0)
				{
					listAppts.Add(appt.Copy());
				}
				else
				{
					// The split case adds two shorter entries, for example AptNum n at 9:00 and
					// AptNum n+1 at 9:30.
					appt.Pattern="XXXXXX";
					listAppts.Add(appt.Copy());
					// This must run after the first Add so that Count+1 gives the next unused id.
					appt.AptNum=listAppts.Count+1;
					appt.AptDateTime=appt.AptDateTime.AddMinutes(30);
					listAppts.Add(appt.Copy());
				}
			}
        }
        _listApptsCur=listAppts;
        return new Tuple<DateTime,List <AppointmentModuleDataX>>(DateTime.Now,listAppts.GroupBy(x => new { x.OperatoryNum , x.AptDateTime.Date }).Select(x => new AppointmentModuleDataX { 
            OpNum=x.Key.OperatoryNum,
            ApptDate=x.Key.Date,
            ListAppointments=x.ToList(),
            ListBlockouts=new List<BlockoutX>(),
        }).ToList());
    }
    public async Task <Tuple <AppointmentX,PatientX>> GetAppt(long aptNum,long aptViewNum) {
      // An unknown aptNum gives a blank appointment, and the patient is then null unless a demo
      // patient matches its PatNum.
      AppointmentX appt=_listApptsCur.FirstOrDefault(x => x.AptNum==aptNum) ?? new AppointmentX();
		PatientX pat=PatientInfoDemo.GetDemoPats().FirstOrDefault(x => x.PatNum==appt.PatNum);
      return Tuple.Create(appt,pat);
    }

    public async Task DeleteAppt(long apptNum) {
		// If this removes the last entry, the next range call generates a fresh schedule.
		_listApptsCur.RemoveAll(x => x.AptNum==apptNum);
      return;
    }

    public async Task<AppointmentX> MoveAppt(AppointmentX appt,DateTime newApptDateTime,long opNumNew) {
		// The stored entry is changed in place, and the caller's appt supplies only its AptNum.
		AppointmentX apptNew=_listApptsCur.FirstOrDefault(x => x.AptNum==appt.AptNum);
		apptNew.AptDateTime=newApptDateTime;
		apptNew.OperatoryNum=opNumNew;
		apptNew.Operatory=Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNumNew);
      return apptNew;
    }

    public async Task<AppointmentX> SaveAppt(AppointmentX apptNew,bool isNewAppointment=false) {
      	AppointmentX oldAppt=_listApptsCur.FirstOrDefault(x => x.AptNum==apptNew.AptNum);
		PatientX pat=PatientInfoDemo.GetDemoPats().FirstOrDefault(x => x.PatNum==apptNew.PatNum);
		// The status text is always Scheduled, whatever apptNew.Status holds.
		apptNew.ListApptViewDisplayItems=new List<String> {
			pat.LName+", "+pat.FName,
			AptStatus.Scheduled.ToString(),
			Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.ApptConfirmed)?.FirstOrDefault()?.ItemName ?? ""
		};
		// An AptNum not in the list adds the caller's own instance. Otherwise the stored instance
		// is passed to CopyTo and stays in the list.
		if(oldAppt==null)
		{
			_listApptsCur.Add(apptNew);
			return apptNew;
		}
		apptNew.CopyTo(oldAppt);
      return apptNew;
    }

    public async Task<AppointmentX> MakeNewAppt(PatientX pat,DateTime apptDateTime,long opNum,long clinicNum) {
      // This is not added to _listApptsCur, and AptNum keeps its default; SaveAppt has to be
      // called for the appointment to appear in later reads. A null pat gives the PatNum of a
      // blank PatientX.
      AppointmentX appt=new AppointmentX() {
        OperatoryNum=opNum,
        Operatory=Injection.ResolveCache<OperatoryCache>().GetOneByPK(opNum),
        AptDateTime=apptDateTime,
        PatNum=(pat ?? new PatientX()).PatNum,
        ClinicNum=clinicNum,
        Clinic=Injection.ResolveCache<ClinicCache>().GetOneByPK(clinicNum),
      };
      return appt;
    }
  }
}
