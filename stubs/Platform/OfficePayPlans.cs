// Stand-in for the office's payment plans, a part of the office's web service (OfficeStandIn.cs): the office keeps each patient's dynamic
// payment plans with their terms and the production attached, and works out each plan's charges from its terms, as the payment plan module's
// calls (DynamicPaymentPlanModuleDataXs, PaymentPlanXs) ask.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneRen;

namespace Platform {
	public partial class OfficeServer {
		///<summary>The office's payment plans: each plan (PaymentPlanXSelected) with its terms, category, links and production.</summary>
		public readonly List<DynamicPaymentPlanModuleDataX> ListPayPlans=new List<DynamicPaymentPlanModuleDataX>();
		///<summary>The patients' production (completed procedures ...) that a plan can take.</summary>
		public readonly List<(long patNum,PayPlanProductionEntryX entry)> ListProduction=new List<(long,PayPlanProductionEntryX)>();

		///<summary>The office completes a procedure for the patient; returns its production entry.</summary>
		public PayPlanProductionEntryX AddProduction(long patNum,string description,decimal amount) {
			lock(this) {
				var entry=new PayPlanProductionEntryX { PriKey=ListProduction.Count+1,PriKeyType=ProductionTypeX.Procedure,LinkType=PayPlanLinkTypeX.Procedure,
					Description=description,ProductionStatus="Completed",ProductionDate=DateTime.Today,AmountOriginal=amount,AmountRemaining=amount };
				ListProduction.Add((patNum,entry));
				return entry;
			}
		}

		///<summary>Answers the payment plan module's calls (false for another method): the patient's plans, a new plan, its terms and production
		///saved, its closing and deleting; each answer is the patient's module data with the plan.</summary>
		private bool AnswerPayPlans(string method,List<string> listParams,out object result) {
			T Param<T>(int index) => XamConvert.DeserializeObject<T>(listParams[index]);
			DynamicPaymentPlanModuleDataX data=method.EndsWith("PaymentPlan_22_4_1") && !method.StartsWith("Create") ? Param<DynamicPaymentPlanModuleDataX>(1) : null;
			DynamicPaymentPlanModuleDataX plan=ListPayPlans.Find(x => x.PaymentPlanXSelected.PayPlanNum==data?.PaymentPlanXSelected?.PayPlanNum);
			switch(method) {
				case "GetModuleData_22_4_1"://patNum,userNum,payPlanNum
					result=GetPayPlanModuleData(Param<long>(0),Param<long>(2));
					return true;
				case "GetPaymentPlanListForPatient_22_3_1":
					result=GetPayPlanModuleData(Param<long>(0),0).ListPaymentPlans;
					return true;
				case "CreateDynamicPaymentPlan_22_4_1"://patNum,userNum,isTsiPayPlanAndInCollections
					plan=NewPayPlan(Param<long>(0));
					break;
				case "UpdateDynamicPaymentPlan_22_4_1"://userNum,moduleData,isTsiPayPlanAndInCollections
					PaymentPlanTermsX terms=data.PaymentPlanTerms;
					(plan.PaymentPlanTerms,plan.DefNumPlanCategory,plan.PaymentPlanXSelected)=(terms,data.DefNumPlanCategory,data.PaymentPlanXSelected);
					PaymentPlanX payPlan=plan.PaymentPlanXSelected;
					(payPlan.IsNew,payPlan.Guarantor,payPlan.APR,payPlan.DownPayment,payPlan.PayAmt,payPlan.ChargeFrequency,payPlan.DateInterestStart,payPlan.PlanCategory)
						=(false,terms.GuarantorNum,terms.APR,terms.DownPayment,(double)terms.PeriodPayment,terms.Frequency,terms.DateInterestStart,data.DefNumPlanCategory);
					payPlan.IsLocked|=terms.IsLocking;
					payPlan.DynamicPayPlanTPOption=terms.DynamicPayPlanTPOption;
					//The production asked for joins the plan (at the amounts the staff gave), the production asked off leaves it.
					plan.ListPayPlanProductionEntries.RemoveAll(x => data.ListRemovedProductionRequest.Exists(y => y.PriKey==x.PriKey && y.PriKeyType==x.PriKeyType));
					plan.ListPayPlanProductionEntries.AddRange(ListProduction.Where(x => data.ListAttachedProductionRequest.Exists(y => y.PriKey==x.entry.PriKey && y.PriKeyType==x.entry.PriKeyType))
						.Select(x => x.entry));
					plan.ListPayPlanLinks=plan.ListPayPlanProductionEntries.Select(x => new PayPlanLinkX { PayPlanNum=payPlan.PayPlanNum,LinkType=x.LinkType,FKey=x.PriKey,
						AmountOverride=(double)(data.ListAttachedProductionRequest.Find(y => y.PriKey==x.PriKey && y.PriKeyType==x.PriKeyType)?.AmtOverride
						??data.ListPayPlanLinks.Find(y => y.FKey==x.PriKey && y.LinkType==x.LinkType)?.AmountOverride??0) }).ToList();
					plan.ListPayPlanProductionEntries.ForEach(x => x.AmountOverride=(decimal)plan.ListPayPlanLinks.Find(y => y.FKey==x.PriKey).AmountOverride);
					break;
				case "GetPaymentPlanMobileDataBytes_22_3_1"://payPlanNum: the plan's document, as the office prints it for the patient to sign
					result=PayPlanDataBytes(ListPayPlans.Find(x => x.PaymentPlanXSelected.PayPlanNum==Param<long>(0)));
					return true;
				case "SetPaymentPlanMobileAppDevice_21_3_1"://mobileAppDeviceNum,payPlanNum: the kiosk that shows the plan (0: none)
					ListPayPlans.Find(x => x.PaymentPlanXSelected.PayPlanNum==Param<long>(1)).PaymentPlanXSelected.MobileAppDeviceNum=Param<long>(0);
					result=null;
					return true;
				case "SignPaymentPlan_21_3_1"://payPlanNum,signature
					ListPayPlans.Find(x => x.PaymentPlanXSelected.PayPlanNum==Param<long>(0)).PaymentPlanXSelected.SignaturePat=Param<string>(1);
					result=null;
					return true;
				case "CloseoutDynamicPaymentPlan_22_4_1"://userNum,moduleData
					plan.PaymentPlanXSelected.IsClosed=true;
					break;
				case "DeleteDynamicPaymentPlan_22_4_1"://userNum,moduleData
					ListPayPlans.Remove(plan);
					break;
				default:
					result=null;
					return false;
			}
			result=GetPayPlanModuleData(plan.PaymentPlanXSelected.PatNum,plan.PaymentPlanXSelected.PayPlanNum);
			return true;
		}

		///<summary>The office makes the patient a new dynamic plan (its terms monthly from today, as its staff start one; its provider the dentist, who
		///treats its patients); returns it.</summary>
		private DynamicPaymentPlanModuleDataX NewPayPlan(long patNum) {
			var plan=new DynamicPaymentPlanModuleDataX { PaymentPlanXSelected=new PaymentPlanX { PayPlanNum=ListPayPlans.Select(x => x.PaymentPlanXSelected.PayPlanNum)
				.DefaultIfEmpty().Max()+1,PatNum=patNum,Guarantor=patNum,IsNew=true,IsDynamic=true,PlanDate=DateTime.Today,DatePayPlanStart=DateTime.Today,
				ChargeFrequency=PayPlanFrequencyX.Monthly,ProvName=Dentist().DisplayName },PaymentPlanTerms=new PaymentPlanTermsX { GuarantorNum=patNum,Frequency=PayPlanFrequencyX.Monthly,
				GuarantorName=ListPatients.Find(x => x.PatNum==patNum)?.DisplayFullName,DateInterestStart=DateTime.Today } };
			ListPayPlans.Add(plan);
			return plan;
		}

		///<summary>The office makes the patient a plan of all their production that no plan has, paid monthly at the amount given, and sends it to
		///the kiosk for the patient to sign: returns the code that unlocks it there (the plan's document, tagged with its number, date and patient).</summary>
		public string SendPayPlanToKiosk(long patNum,double payAmt) {
			lock(this) {
				List<PayPlanProductionEntryX> listEntries=ListProduction.Where(x => x.patNum==patNum
					&& !ListPayPlans.Exists(y => y.ListPayPlanProductionEntries.Contains(x.entry))).Select(x => x.entry).ToList();
				DynamicPaymentPlanModuleDataX plan=NewPayPlan(patNum);
				PaymentPlanX payPlan=plan.PaymentPlanXSelected;
				(payPlan.IsNew,payPlan.PayAmt,plan.PaymentPlanTerms.PeriodPayment)=(false,payAmt,(decimal)payAmt);
				plan.ListPayPlanProductionEntries.AddRange(listEntries);
				plan.ListPayPlanLinks=listEntries.Select(x => new PayPlanLinkX { PayPlanNum=payPlan.PayPlanNum,LinkType=x.LinkType,FKey=x.PriKey }).ToList();
				MobileDataByteX data=PayPlanDataBytes(plan);
				PatientX patient=ListPatients.Find(x => x.PatNum==patNum);
				string tag=string.Join("###",payPlan.PayPlanNum,payPlan.PlanDate.Ticks,patient.FName+" "+patient.LName);
				data.RawBase64Tag=Convert.ToBase64String(Encoding.UTF8.GetBytes(tag));
				return HandOutUnlockCode(data);
			}
		}

		///<summary>The plan's document, as the office prints it for the patient to sign.</summary>
		private MobileDataByteX PayPlanDataBytes(DynamicPaymentPlanModuleDataX plan) {
			WorkOutCharges(plan);
			return new MobileDataByteX { MobileDataByteNum=plan.PaymentPlanXSelected.PayPlanNum,PatNum=plan.PaymentPlanXSelected.PatNum,
				ActionType=eActionType.PaymentPlan,RawBase64Data=Convert.ToBase64String(PayPlanPdf(plan)) };
		}

		///<summary>The plan as a one-page PDF document: the patient, the terms and each charge, a line each.</summary>
		private byte[] PayPlanPdf(DynamicPaymentPlanModuleDataX plan) {
			PaymentPlanX payPlan=plan.PaymentPlanXSelected;
			var lines=new List<string> { "Payment Plan "+payPlan.PayPlanNum,"Patient: "+ListPatients.Find(x => x.PatNum==payPlan.PatNum)?.DisplayFullName,
				$"Principal {payPlan.TotalPrincipal:0.00}, down payment {payPlan.DownPayment:0.00}, APR {payPlan.APR}%",
				$"{plan.ListPayPlanChargesExpected.Count} payments of {payPlan.PayAmt:0.00}, {payPlan.ChargeFrequency}" };
			lines.AddRange(plan.ListPayPlanChargesExpected.Select(x => $"{x.ChargeDate:yyyy-MM-dd}  principal {x.Principal:0.00}  interest {x.Interest:0.00}"));
			return OnePagePdf(lines);
		}

		///<summary>Lines of text as a one-page PDF document (the office's plans, sheets and statements, as it prints them).</summary>
		private static byte[] OnePagePdf(List<string> lines) {
			string text=string.Concat(lines.Select((x,i) => $"BT /F1 11 Tf 50 {760-16*i} Td ({x.Replace("\\","\\\\").Replace("(","\\(").Replace(")","\\)")}) Tj ET\n"));
			string[] objects={ "<< /Type /Catalog /Pages 2 0 R >>","<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
				"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
				"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>",$"<< /Length {text.Length} >>\nstream\n{text}endstream" };
			var pdf=new StringBuilder("%PDF-1.4\n");
			var listOffsets=new List<int>();
			for(int i=0;i<objects.Length;i++) {
				listOffsets.Add(pdf.Length);
				pdf.Append($"{i+1} 0 obj\n{objects[i]}\nendobj\n");
			}
			int offsetXref=pdf.Length;
			pdf.Append($"xref\n0 {objects.Length+1}\n0000000000 65535 f \n"+string.Concat(listOffsets.Select(x => $"{x:D10} 00000 n \n")));
			pdf.Append($"trailer\n<< /Size {objects.Length+1} /Root 1 0 R >>\nstartxref\n{offsetXref}\n%%EOF\n");
			return Encoding.ASCII.GetBytes(pdf.ToString());
		}

		///<summary>The patient's plans, and for the plan asked for its terms, production and charges.</summary>
		private DynamicPaymentPlanModuleDataX GetPayPlanModuleData(long patNum,long payPlanNum) {
			foreach(DynamicPaymentPlanModuleDataX planPat in ListPayPlans.Where(x => x.PaymentPlanXSelected.PatNum==patNum)) {
				WorkOutCharges(planPat);
			}
			DynamicPaymentPlanModuleDataX plan=ListPayPlans.Find(x => x.PaymentPlanXSelected.PayPlanNum==payPlanNum && x.PaymentPlanXSelected.PatNum==patNum);
			var data=XamConvert.DeserializeObject<DynamicPaymentPlanModuleDataX>(XamConvert.SerializeObject(plan ?? new DynamicPaymentPlanModuleDataX()));
			data.ListPaymentPlans=ListPayPlans.Where(x => x.PaymentPlanXSelected.PatNum==patNum).Select(x => x.PaymentPlanXSelected).ToList();
			data.ListUnattachedProduction=ListProduction.Where(x => x.patNum==patNum && !ListPayPlans.Exists(y => y.ListPayPlanProductionEntries.Exists(z => z.PriKey==x.entry.PriKey)))
				.Select(x => new AccountEntryX { PriKey=x.entry.PriKey,PriKeyType=x.entry.PriKeyType,
				Date=x.entry.ProductionDate,Description=x.entry.Description,ProductionStatus=x.entry.ProductionStatus,AmountOriginal=x.entry.AmountOriginal }).ToList();
			return data;
		}

		///<summary>Works out the plan's principal, balance and charges: what the principal less the down payment asks, one payment a period from
		///the plan's start, interest at the plan's rate on what remains.</summary>
		private static void WorkOutCharges(DynamicPaymentPlanModuleDataX planPat) {
			PaymentPlanX payPlan=planPat.PaymentPlanXSelected;
			payPlan.Heading="Payment Plan "+payPlan.PayPlanNum+" ("+payPlan.PlanDate.ToShortDateString()+")";
			payPlan.TotalPrincipal=(double)planPat.ListPayPlanProductionEntries.Sum(x => x.AmountOverride==0 ? x.AmountOriginal : x.AmountOverride);
			payPlan.Balance=payPlan.TotalPrincipal-payPlan.TotalPaid;
			double periodsPerYear=new[] { 52,26,12,6,4 }[(int)payPlan.ChargeFrequency];
			double balance=payPlan.TotalPrincipal-payPlan.DownPayment;
			planPat.ListPayPlanChargesExpected.Clear();
			for(DateTime date=payPlan.DatePayPlanStart;balance>0.005 && payPlan.PayAmt>0 && planPat.ListPayPlanChargesExpected.Count<1000;) {
				double interest=Math.Round(balance*payPlan.APR/100/periodsPerYear,2);
				double principal=Math.Min(payPlan.PayAmt-interest,balance);
				if(principal<=0) {
					break;//the payment does not cover the interest
				}
				balance-=principal;
				planPat.ListPayPlanChargesExpected.Add(new PayPlanChargeX { ChargeDate=date,Principal=principal,Interest=interest,Balance=balance });
				date=payPlan.ChargeFrequency<PayPlanFrequencyX.Monthly ? date.AddDays(payPlan.ChargeFrequency==PayPlanFrequencyX.Weekly ? 7 : 14)
					: date.AddMonths(12/(int)periodsPerYear);
			}
		}
	}
}
