// Stand-in for the office's treatment plans, a part of the office's web service (OfficeStandIn.cs): each patient's plans (one active, the others
// inactive) with the procedures attached and their priorities, the office's treatment priorities (definitions that the devices cache), the rows
// that a plan shows (its procedures grouped by priority, each group's subtotal and the total; the office's patients have no insurance, so the
// patient pays the fee), and the patient's signature on a plan, as the treatment plan module's calls (TreatmentPlanModuleDataXs) and the kiosk's
// (TreatmentPlanXs) ask. A plan sent to a kiosk carries its PDF (its rows) and the tag that the kiosk's plan list reads; the plans that the
// office saved for their patients to sign are served as their PDFs, for the clinician's Sign Plans.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneRen;

namespace Platform {
	public partial class OfficeServer {
		///<summary>The patients' treatment plans.</summary>
		public readonly List<TreatmentPlanX> ListTreatPlans=new List<TreatmentPlanX>();
		///<summary>The procedures attached to the plans, each with its priority (0 for none).</summary>
		public readonly List<TreatPlanAttachX> ListTreatPlanAttaches=new List<TreatPlanAttachX>();
		///<summary>The device that shows each plan to its patient (where the staff sent it), by the plan's number.</summary>
		public readonly Dictionary<long,long> DictTreatPlanDevices=new Dictionary<long,long>();

		///<summary>The office's treatment priorities, as the devices cache them (definitions of the office's, after its image category).</summary>
		private static List<Row> TxPriorityRows() {
			return new[] { "Urgent","Next","Later" }.Select((x,i) => new Row { SignalType=SignalType.Def,PrimaryKey=i+2,
				XamModel=new DefX { DefNum=i+2,Category=DefCat.TxPriorities,ItemName=x,ItemOrder=i },DateTChanged=DateTime.Now }).ToList();
		}

		///<summary>The office makes the patient's active treatment plan of their procedures (with no priority yet); returns the plan's number.</summary>
		public long AddTreatPlan(long patNum) {
			lock(this) {
				var plan=new TreatmentPlanX { TreatPlanNum=ListTreatPlans.Count+1,PatNum=patNum,Heading="Active Treatment Plan",DateTP=DateTime.Today,
					TreatPlanDate=DateTime.Today,TPStatus=TreatPlanStatusX.Active,TPType=TreatPlanTypeX.TreatmentPlanner };
				ListTreatPlans.Add(plan);
				ListTreatPlanAttaches.AddRange(TreatPlanProcs(patNum).Select(x => new TreatPlanAttachX { TreatPlanNum=plan.TreatPlanNum,ProcNum=x.ProcNum }));
				return plan.TreatPlanNum;
			}
		}

		///<summary>The office saves the plan for its patient to sign: a saved copy of it under the heading given (dated today, its procedures at their
		///priorities); returns the saved plan's number.</summary>
		public long SaveTreatPlan(long treatPlanNum,string heading) {
			lock(this) {
				TreatmentPlanX plan=ListTreatPlans.Find(x => x.TreatPlanNum==treatPlanNum);
				var planSaved=new TreatmentPlanX { TreatPlanNum=ListTreatPlans.Count+1,PatNum=plan.PatNum,Heading=heading,DateTP=DateTime.Today,TreatPlanDate=DateTime.Today,
					TPStatus=TreatPlanStatusX.Saved,TPType=plan.TPType };
				ListTreatPlans.Add(planSaved);
				ListTreatPlanAttaches.AddRange(ListTreatPlanAttaches.FindAll(x => x.TreatPlanNum==treatPlanNum).Select(x => new TreatPlanAttachX {
					TreatPlanNum=planSaved.TreatPlanNum,ProcNum=x.ProcNum,Priority=x.Priority }));
				return planSaved.TreatPlanNum;
			}
		}

		///<summary>The plan as the office sends it to a kiosk for the patient to sign: its PDF, and the tag (heading, number, whether the practice
		///signs too, date) that the kiosk's plan list reads.</summary>
		public MobileDataByteX TreatPlanForKiosk(long treatPlanNum) {
			lock(this) {
				TreatmentPlanX plan=ListTreatPlans.Find(x => x.TreatPlanNum==treatPlanNum);
				string tag=string.Join("###",plan.Heading,plan.TreatPlanNum,plan.HasPracticeSig,plan.DateTP.Ticks);
				return new MobileDataByteX { PatNum=plan.PatNum,ActionType=eActionType.Treatplan,RawBase64Data=Convert.ToBase64String(TreatPlanPdf(plan)),
					RawBase64Tag=Convert.ToBase64String(Encoding.UTF8.GetBytes(tag)) };
			}
		}

		///<summary>Answers the treatment plan calls (false for another method): the module's answers are the patient's module data with the plan.</summary>
		private bool AnswerTreatPlans(string method,List<string> listParams,out object result) {
			T Param<T>(int index) => XamConvert.DeserializeObject<T>(listParams[index]);
			result=null;
			switch(method) {
				case "GetTreatmentPlanData_22_3_1"://patNum,treatPlan (none: the plans alone)
					result=TreatPlanModuleData(Param<long>(0),Param<TreatmentPlanX>(1)?.TreatPlanNum??0);
					return true;
				case "RefreshTreatmentPlanData_22_3_1"://patNum,moduleData: the selected plan kept as edited (a new one added), holding the procedures
					//that the data lists, at the priorities that it gives them
					long patNum=Param<long>(0);
					var data=Param<TreatmentPlanModuleDataX>(1);
					TreatmentPlanX planEdited=data.TreatPlanXSelected;
					long treatPlanNumEdited=planEdited.TreatPlanNum;//the plan's number that its procedures' links carry (0 for a new plan)
					TreatmentPlanX plan=ListTreatPlans.Find(x => x.TreatPlanNum==planEdited.TreatPlanNum && x.PatNum==patNum);
					if(plan==null) {
						plan=planEdited;
						(plan.TreatPlanNum,plan.PatNum,plan.DateTP,plan.TreatPlanDate)=(ListTreatPlans.Count+1,patNum,DateTime.Today,DateTime.Today);
						ListTreatPlans.Add(plan);
					}
					(plan.Heading,plan.Note,plan.TPStatus)=(planEdited.Heading,planEdited.Note,planEdited.TPStatus);
					if(plan.TPStatus==TreatPlanStatusX.Active) {//the patient's one active plan: the one that was active is now inactive
						foreach(TreatmentPlanX planOther in ListTreatPlans.FindAll(x => x.PatNum==patNum && x!=plan && x.TPStatus==TreatPlanStatusX.Active)) {
							(planOther.TPStatus,planOther.Heading)=(TreatPlanStatusX.Inactive,planOther.Heading=="Active Treatment Plan" ? "Inactive Treatment Plan" : planOther.Heading);
						}
					}
					ListTreatPlanAttaches.RemoveAll(x => x.TreatPlanNum==plan.TreatPlanNum);
					ListTreatPlanAttaches.AddRange(data.ListActiveProcForTP.Select(x => new TreatPlanAttachX { TreatPlanNum=plan.TreatPlanNum,ProcNum=x.ProcNum,
						Priority=data.ListActiveTreatPlanAttaches.Find(y => y.ProcNum==x.ProcNum && y.TreatPlanNum==treatPlanNumEdited)?.Priority??0 }));
					result=TreatPlanModuleData(patNum,plan.TreatPlanNum);
					return true;
				case "GetPDFForTreatmentPlans_22_3_1"://patNum,listTreatmentPlans: each of the patient's plans as its PDF, tagged with the plan's number
					patNum=Param<long>(0);
					result=Param<List<TreatmentPlanX>>(1).Select(x => ListTreatPlans.Find(y => y.TreatPlanNum==x.TreatPlanNum && y.PatNum==patNum)).Where(x => x!=null)
						.Select(x => new MobileDataByteX { PatNum=patNum,ActionType=eActionType.Treatplan,RawBase64Data=Convert.ToBase64String(TreatPlanPdf(x)),
						RawBase64Tag=x.TreatPlanNum.ToString() }).ToList();
					return true;
				case "SetTreatmentPlanMobileAppDevice_21_2_1"://mobileAppDeviceNum (0: none),treatPlanNum
					DictTreatPlanDevices[Param<long>(1)]=Param<long>(0);
					return true;
				case "SignTreatmentPlan_19_4_1"://treatPlanNum,signaturePatient,signaturePractice
					plan=ListTreatPlans.Find(x => x.TreatPlanNum==Param<long>(0));
					(plan.SignaturePatient,plan.SignaturePractice)=(Param<string>(1),Param<string>(2));
					return true;
			}
			return false;
		}

		///<summary>The patient's procedures (their production of the procedure kind) that a plan can hold.</summary>
		private List<ProcedureX> TreatPlanProcs(long patNum) {
			return ListProduction.Where(x => x.patNum==patNum && x.entry.PriKeyType==ProductionTypeX.Procedure).Select(x => new ProcedureX { ProcNum=x.entry.PriKey,
				PatNum=patNum,ProcDate=x.entry.ProductionDate,ProcFee=(double)x.entry.AmountOriginal,Description=x.entry.Description,
				ProcStatus=x.entry.ProductionStatus=="Completed" ? ProcStatX.C : ProcStatX.TP }).ToList();
		}

		///<summary>The patient's plans and procedures, the priorities, and for the plan asked for (none for 0) its procedures and its rows.</summary>
		private TreatmentPlanModuleDataX TreatPlanModuleData(long patNum,long treatPlanNum) {
			List<DefX> listPriorities=ListRows.Select(x => x.XamModel).OfType<DefX>().Where(x => x.Category==DefCat.TxPriorities).OrderBy(x => x.ItemOrder).ToList();
			var data=new TreatmentPlanModuleDataX { ListTreatPlans=ListTreatPlans.FindAll(x => x.PatNum==patNum),ListProcedures=TreatPlanProcs(patNum),
				ListAvailablePriority=listPriorities };
			data.TreatPlanXSelected=data.ListTreatPlans.Find(x => x.TreatPlanNum==treatPlanNum);
			data.ListActiveTreatPlanAttaches=ListTreatPlanAttaches.FindAll(x => x.TreatPlanNum==treatPlanNum);
			data.ListActiveProcForTP=data.ListProcedures.FindAll(x => data.ListActiveTreatPlanAttaches.Exists(y => y.ProcNum==x.ProcNum));
			foreach(ProcedureX proc in data.ListActiveProcForTP) {
				proc.Priority=data.ListActiveTreatPlanAttaches.Find(x => x.ProcNum==proc.ProcNum).Priority;
				proc.PriorityDefName=listPriorities.Find(x => x.DefNum==proc.Priority)?.ItemName??"None";
			}
			//A row a procedure, grouped by priority in its order (none last), each group's subtotal, then the total.
			foreach(IGrouping<long,ProcedureX> group in data.ListActiveProcForTP.GroupBy(x => x.Priority)
				.OrderBy(x => listPriorities.Find(y => y.DefNum==x.Key)?.ItemOrder??int.MaxValue))
			{
				string priority=group.First().PriorityDefName;
				data.ListTPRowX.AddRange(group.Select(x => new TpRowX { RowType=TpRowTypeX.DataRow,Priority=priority,Description=x.Description,
					Fee=(decimal)x.ProcFee,Pat=(decimal)x.ProcFee }));
				data.ListTPRowX.Add(new TpRowX { RowType=TpRowTypeX.SubTotal,Priority=priority,Description="Subtotal",Fee=group.Sum(x => (decimal)x.ProcFee),
					Pat=group.Sum(x => (decimal)x.ProcFee) });
			}
			decimal total=data.ListActiveProcForTP.Sum(x => (decimal)x.ProcFee);
			data.ListTPRowX.Add(new TpRowX { RowType=TpRowTypeX.Total,Description="Total",Fee=total,Pat=total });
			return data;
		}

		///<summary>The plan as a one-page PDF document: its heading, the patient, the date and its rows.</summary>
		private byte[] TreatPlanPdf(TreatmentPlanX plan) {
			var lines=new List<string> { plan.Heading,"Patient: "+ListPatients.Find(x => x.PatNum==plan.PatNum)?.DisplayFullName,"Date: "+plan.DateTP.ToShortDateString() };
			lines.AddRange(TreatPlanModuleData(plan.PatNum,plan.TreatPlanNum).ListTPRowX.Select(x => $"{x.Priority}  {x.Description}  fee {x.Fee:0.00}  patient {x.Pat:0.00}"));
			return OnePagePdf(lines);
		}
	}
}
