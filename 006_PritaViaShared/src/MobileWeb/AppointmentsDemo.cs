/*
 * Builds a fake schedule for one day and keeps it in memory, so that later lookups, moves and
 * saves work on the same list. GetApptsForDateRange replaces both _listApptsCur and _patCur on
 * each call, filling each appointment from CacheManager's operatory, provider, definition,
 * appointment type and clinic caches. GetAppt, MoveAppt and SaveAppt find entries in that list by
 * AptNum, so they see only what the last range call built plus what SaveAppt added. MakeNewAppt
 * returns a new appointment without storing it.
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
	public class AppointmentsDemo:IAppointments,IInjectionWeb,IInjection {
		public async Task<Tuple<DateTime,List<AppointmentModuleDataX>>> GetApptsForDateRange(DateTime dateStart,DateTime dateEnd,List<long> listClinicNums) {
			List<AppointmentX> listAppts=new List<AppointmentX>();
			_patCur=new PatientX(){ PatNum=1,FName="John",LName="Smith",Birthdate=DateTime.Today };
			// Only operatories of the clinic in the current preferences are used; if there are
			// none the loop stops at once and the result is an empty list.
			var listOps=CacheManager.Inst.OperatoryCache.GetWhere(x=>x.ClinicNum==PreferenceXamCache.Inst.ClinicNum);
			for(int i=0;i<24;i++) {
				if(listOps.IsNullOrEmpty()) {
					break;
				}
				var provHyg=CacheManager.Inst.ProvCache.GetRandomItem();
				var provCur=CacheManager.Inst.ProvCache.GetRandomItem();
				var opCur=listOps[_rand.Next(0,listOps.Count)];
				// One candidate slot per hour of the start date, from hour 0 to 23. For example,
				// i=9 gives 09:00, asked to arrive at 08:45, arrived at 08:55 and seated at 09:01.
				DateTime dateTimeApt=dateStart.Date.AddHours(i);
				// listClinicNums must have at least one entry, because its first element sets the
				// clinic of every generated appointment.
				var apptItem=new AppointmentX(){ AptDateTime=dateTimeApt,AskedToArriveDateTime=dateTimeApt.AddMinutes(-15),ArrivedDateTime=dateTimeApt.AddMinutes(-5),SeatedDateTime=dateTimeApt.AddMinutes(1),
					Pattern="XXXXXXXXXXXX",Status=AptStatus.Scheduled,PatNum=_patCur.PatNum,
					ConfirmedDefNum=CacheManager.Inst.DefCache.GetAllForCategory(DefCat.ApptConfirmed).FirstOrDefault().DefNum,
					Operatory=opCur,OperatoryNum=opCur.OperatoryNum,ClinicNum=listClinicNums[0],
					Clinic=CacheManager.Inst.ClinicCache.GetOneByPK(listClinicNums[0]),
					AptNum=listAppts.Count()+1,Provider=provCur,ProvNum=provCur.ProvNum,Hygienist=provHyg,HygNum=provHyg.ProvNum,
					IsASAP=_rand.Next(0,2)==1,IsHygiene=_rand.Next(0,2)==1,ColorOverride=_rand.Next(0,10)==1?System.Drawing.Color.Teal.ToArgb():0,
					IsAppointmentConfirmed=_rand.Next(0,2)==1,
					AppointmentTypeNum=CacheManager.Inst.AppointmentTypeCache.GetAll().First().AppointmentTypeNum,AppointmentType=CacheManager.Inst.AppointmentTypeCache.GetAll().First(),
					Note=MWLoginDemo.LoremIpsum(1,10,2,5,1),LabName=_rand.Next(0,2)==1?"Lab 1":"Lab 2",ProcedureDescription="Proc Desc",
					ListApptViewDisplayItems=new List<string>() { _patCur.LName+", "+_patCur.FName,AptStatus.Scheduled.ToString(),CacheManager.Inst.DefCache.GetAllForCategory(DefCat.ApptConfirmed).FirstOrDefault().ItemName }
				};
				// Roughly one hour in seven gets appointments. Half of those get one appointment
				// with the 12-character pattern; the rest get two 6-character appointments 30
				// minutes apart.
				if(_rand.Next()%7==0) {
					if(_rand.Next()%2==0) {
						listAppts.Add(apptItem.Copy());
					}
					else {
						apptItem.Pattern="XXXXXX";
						listAppts.Add(apptItem.Copy());
						// AptNum is always the list count plus one before an add, so numbers run
						// 1, 2, 3 with no gaps.
						apptItem.AptNum=listAppts.Count()+1;
						apptItem.AptDateTime=apptItem.AptDateTime.AddMinutes(30);
						listAppts.Add(apptItem.Copy());
					}
				}
			}//end day
			// Kept so that GetAppt, MoveAppt and SaveAppt work against this generated set.
			_listApptsCur=listAppts;
			var retVal=new Tuple<DateTime,List<AppointmentModuleDataX>>(
				DateTime.Now,
				listAppts.GroupBy(x=>new {OperatoryNum=x.OperatoryNum,Date=x.AptDateTime.Date}).Select(x=>
					new AppointmentModuleDataX(){OpNum=x.Key.OperatoryNum,ApptDate=x.Key.Date,ListAppointments=x.ToList(),ListBlockouts=new List<BlockoutX>()}
				).ToList()
			);
			return retVal;
		}

		public async Task<Tuple<AppointmentX, PatientX>> GetAppt(long aptNum) {
			// An unknown AptNum yields an empty appointment instead of null, still paired with the
			// current patient.
			var appt=_listApptsCur.FirstOrDefault(x=>x.AptNum==aptNum)??(new AppointmentX(){ });
			return Tuple.Create(appt,_patCur);
		}
		
		public async Task DeleteAppt(long apptNum) {
			
		}
		
		public async Task<AppointmentX> MoveAppt(AppointmentX appt,DateTime newApptDateTime,long opNumNew) {
			// The AptNum must exist in the current list. The stored entry is changed in place and
			// returned, not the passed-in object.
			var apptOld=_listApptsCur.FirstOrDefault(x=>x.AptNum==appt.AptNum);
			apptOld.AptDateTime=newApptDateTime;
			apptOld.OperatoryNum=opNumNew;
			apptOld.Operatory=CacheManager.Inst.OperatoryCache.GetOneByPK(opNumNew);
			return apptOld;
		}
		
		public async Task<AppointmentX> SaveAppt(AppointmentX apptNew) {
			var apptOld=_listApptsCur.FirstOrDefault(x=>x.AptNum==apptNew.AptNum);
			// Adds the appointment when its AptNum is new, and otherwise copies its values onto
			// the stored one.
			if(apptOld==null) {
				_listApptsCur.Add(apptNew);
			}
			else {
				apptNew.CopyTo(apptOld);
			}
			return apptNew;
		}
		
		public async Task<AppointmentX> MakeNewAppt(PatientX pat,DateTime apptDateTime,long opNum,long clinicNum) {
			// A null patient is replaced by a new PatientX, so PatNum comes from that empty
			// object.
			return new AppointmentX(){ OperatoryNum=opNum,Operatory=CacheManager.Inst.OperatoryCache.GetOneByPK(opNum),
				AptDateTime=apptDateTime,PatNum=(pat??new PatientX()).PatNum,
				ClinicNum=clinicNum,Clinic=CacheManager.Inst.ClinicCache.GetOneByPK(clinicNum) };
		}
		#region fields
		/// <summary>
		/// Drives every random choice in the generated schedule.
		/// </summary>
		private Random _rand=new Random();
		private List<AppointmentX> _listApptsCur=new List<AppointmentX>();
		private PatientX _patCur=new PatientX();
		#endregion
	}
}
