// Stand-in for the office's appointments, a part of the office's web service (OfficeStandIn.cs): its operatories (rows that the devices cache) and
// its appointments, as the appointment module's calls (AppointmentModuleDataXs, AppointmentXs) ask: each operatory's appointments of the days asked
// for, an appointment with its patient, a new appointment (kept once it is saved), its save, its move to another time or operatory, its deletion.
// An appointment shows its patient and status (the office has no appointment views).
using System;
using System.Collections.Generic;
using System.Linq;
using RenneRen;

namespace Platform {
	public partial class OfficeServer {
		///<summary>The office's operatories, as the devices cache them: Pat Lee's (the first) and two more.</summary>
		private static List<Row> OperatoryRows() {
			return new[] { "Op 1","Op 2","Hyg 1" }.Select((x,i) => new Row { SignalType=SignalType.Operatory,PrimaryKey=i+1,
				XamModel=new OperatoryX { OperatoryNum=i+1,OpName=x,Abbrev=x,ItemOrder=i },DateTChanged=DateTime.Now }).ToList();
		}

		///<summary>The appointment as the office sends it: with the lines that the schedule shows of it and the procedures on it (none).</summary>
		private AppointmentX ApptForDevice(AppointmentX apt) {
			PatientX patient=ListPatients.Find(x => x.PatNum==apt.PatNum);
			apt.ListApptViewDisplayItems=new List<string> { patient==null ? "" : patient.LName+", "+patient.FName,apt.Status.ToString() };
			apt.ListProceduresOnThisAppointment??=new List<ProcedureX>();
			return apt;
		}

		///<summary>Answers the appointment module's calls (false for another method).</summary>
		private bool AnswerAppointments(string method,List<string> listParams,out object result) {
			T Param<T>(int index) => XamConvert.DeserializeObject<T>(listParams[index]);
			result=null;
			switch(method) {
				case "GetAppointmentModuleDataXs_22_1_1"://dateStart,dateEnd,listClinicNums,apptViewNum: each day's appointments of each operatory
					var listModuleData=new List<AppointmentModuleDataX>();
					for(DateTime date=Param<DateTime>(0).Date;date<=Param<DateTime>(1).Date;date=date.AddDays(1)) {
						listModuleData.AddRange(ListRows.Where(x => x.SignalType==SignalType.Operatory).Select(x => new AppointmentModuleDataX { ApptDate=date,OpNum=x.PrimaryKey,
							ListBlockouts=new List<BlockoutX>(),ListAppointments=ListAppointments.FindAll(y => y.OperatoryNum==x.PrimaryKey && y.AptDateTime.Date==date).Select(ApptForDevice).ToList() }));
					}
					result=Tuple.Create(DateTime.Now,listModuleData);
					return true;
				case "GetAppt_22_1_17"://aptNum,apptViewNum: the appointment and its patient (none for one the office lacks)
					AppointmentX apt=ListAppointments.Find(x => x.AptNum==Param<long>(0));
					result=Tuple.Create(apt==null ? null : ApptForDevice(apt),ListPatients.Find(x => x.PatNum==apt?.PatNum));
					return true;
				case "MakeNewAppt_19_3_1"://userNum,patient,aptDateTime,opNum,clinicNum: a new appointment there, not kept until it is saved
					result=ApptForDevice(new AppointmentX { PatNum=Param<PatientX>(1)?.PatNum??0,AptDateTime=Param<DateTime>(2),OperatoryNum=Param<long>(3),ClinicNum=Param<long>(4) });
					return true;
				case "UpdateAppt_22_2_1"://apptNew,userNum,isNewAppointment,dictPromptResponses: the appointment as saved, a new one under a number of its own
					apt=Param<AppointmentX>(0);
					int index=ListAppointments.FindIndex(x => x.AptNum==apt.AptNum);
					if(Param<bool>(2) || index<0) {
						apt.AptNum=ListAppointments.Select(x => x.AptNum).DefaultIfEmpty().Max()+1;
						ListAppointments.Add(apt);
					}
					else {
						ListAppointments[index]=apt;
					}
					result=ApptForDevice(apt);
					return true;
				case "MoveAppt_21_3_1"://appt,newAptDateTime,opNumNew,userNum
					apt=ListAppointments.Find(x => x.AptNum==Param<AppointmentX>(0).AptNum);
					(apt.AptDateTime,apt.OperatoryNum)=(Param<DateTime>(1),Param<long>(2));
					result=ApptForDevice(apt);
					return true;
				case "DeleteAppt_21_3_1"://aptNum,userNum
					ListAppointments.RemoveAll(x => x.AptNum==Param<long>(0));
					return true;
			}
			return false;
		}
	}
}
