// Stand-in for the office's patient accounts and card payments, a part of the office's web service (OfficeStandIn.cs): the office keeps each
// patient's statements (the account's balance when sent, with the statement's document), the cards on file, and the payments taken with those
// cards, each split onto the patient's charges (their production, OfficePayPlans.cs), as the kiosk's patient payment page asks.
using System;
using System.Collections.Generic;
using System.Linq;
using RenneRen;

namespace Platform {
	public partial class OfficeServer {
		///<summary>The statements that the office sent its patients.</summary>
		public readonly List<StatementX> ListStatements=new List<StatementX>();
		///<summary>The patients' cards on file (the card processor keeps the card behind each), which a payment can charge.</summary>
		public readonly List<XChargeCreditCardX> ListCreditCards=new List<XChargeCreditCardX>();
		///<summary>The payments that the office took.</summary>
		public readonly List<Payment> ListPayments=new List<Payment>();

		public class Payment {
			public long PatNum;
			public long CreditCardNum;
			public string Note;
			public PaymentX PaymentX;
			///<summary>The payment split onto the patient's charges, the oldest first; what no charge asks is a split of its own (a prepayment).</summary>
			public List<PaySplitX> ListPaySplits;
		}

		///<summary>The patient leaves a card on file with the office; returns its masked number.</summary>
		public string AddCreditCard(long patNum,string cardNumber) {
			lock(this) {
				var card=new XChargeCreditCardX { CreditCardNum=ListCreditCards.Count+1,PatNum=patNum,CCNumberMasked=new string('X',cardNumber.Length-4)+cardNumber[^4..],
					CCExpiration=DateTime.Today.AddYears(3) };
				ListCreditCards.Add(card);
				return card.CCNumberMasked;
			}
		}

		///<summary>The office sends the patient a statement of their account (its document filed with theirs) and sends the account to a kiosk for
		///a payment; returns the code that unlocks it there.</summary>
		public string SendAccountForPayment(long patNum) {
			lock(this) {
				double balance=(double)ListProduction.Where(x => x.patNum==patNum).Sum(x => x.entry.AmountOriginal)
					-ListPayments.Where(x => x.PatNum==patNum).Sum(x => x.PaymentX.PayAmt);
				var statement=new StatementX { StatementNum=ListStatements.Count+1,PatNum=patNum,Guarantor=patNum,PatName=ListPatients.Find(x => x.PatNum==patNum).DisplayFullName,
					DateSent=DateTime.Today,Desc="Statement",BalTotal=balance,BalanceEst=balance };
				AddDocument(patNum,$"Statement{statement.StatementNum}.pdf","Statement",StatementPdf(statement));
				statement.DocNum=ListDocuments[^1].doc.DocNum;
				ListStatements.Add(statement);
				return HandOutUnlockCode(new MobileDataByteX { PatNum=patNum,ActionType=eActionType.PatientPayment });
			}
		}

		///<summary>The statement as the office prints it: a page with the patient, the date and the account's balance.</summary>
		private static byte[] StatementPdf(StatementX statement) {
			return OnePagePdf(new List<string> { "Statement "+statement.StatementNum,statement.PatName,$"Sent {statement.DateSent:yyyy-MM-dd}",
				$"Balance {statement.BalTotal:0.00}",$"Insurance estimate {statement.InsEst:0.00}",$"Amount due {statement.BalanceEst:0.00}" });
		}

		///<summary>Answers the patient payment page's calls (false for another method): the patient's account, a payment by a card on file, a card
		///deleted.</summary>
		private bool AnswerPayments(string method,List<string> listParams,out object result) {
			T Param<T>(int index) => XamConvert.DeserializeObject<T>(listParams[index]);
			result=null;
			switch(method) {
				case "GetAccountPaymentData_20_1_1"://patNum,clinicNum: the office takes payments by card (its card processor is set up)
					long patNum=Param<long>(0);
					List<Payment> listPayments=ListPayments.FindAll(x => x.PatNum==patNum);
					result=new AccountPaymentDataX { IsPaymentAllowed=true,ListCreditCardXs=ListCreditCards.FindAll(x => x.PatNum==patNum),
						ListPaymentXs=listPayments.Select(x => x.PaymentX).ToList(),ListPaySplitXs=listPayments.SelectMany(x => x.ListPaySplits).ToList(),
						ListStatementXs=ListStatements.FindAll(x => x.PatNum==patNum) };
					return true;
				case "MakePaymentWithAlias_20_1_1"://patNum,payNote,amount,creditCardNum: the card is charged and the payment split onto the charges
					patNum=Param<long>(0);
					string name=ListPatients.Find(x => x.PatNum==patNum).DisplayFullName;
					var payment=new Payment { PatNum=patNum,CreditCardNum=Param<long>(3),Note=Param<string>(1),ListPaySplits=new List<PaySplitX>(),
						PaymentX=new PaymentX { PayNum=ListPayments.Count+1,PatNamePayor=name,PayDate=DateTime.Today,PayAmt=Param<double>(2),PayMethod="Credit Card" } };
					List<PaySplitX> listSplitsPat=ListPayments.Where(x => x.PatNum==patNum).SelectMany(x => x.ListPaySplits).ToList();
					double amountLeft=payment.PaymentX.PayAmt;
					foreach(PayPlanProductionEntryX entry in ListProduction.Where(x => x.patNum==patNum).Select(x => x.entry).Append(null)) {
						double amountSplit=entry==null ? amountLeft
							: Math.Min(amountLeft,(double)entry.AmountOriginal-listSplitsPat.Where(x => x.ProcNum==entry.PriKey).Sum(x => x.SplitAmt));
						if(amountSplit>0.005) {
							payment.ListPaySplits.Add(new PaySplitX { PayNum=payment.PaymentX.PayNum,SplitNum=ListPayments.Sum(x => x.ListPaySplits.Count)+payment.ListPaySplits.Count+1,
								SplitAmt=amountSplit,PayAmt=payment.PaymentX.PayAmt,PayDate=DateTime.Today,PayMethod="Credit Card",PatPayorDisplayName=name,
								PatSplitDisplayName=name,PatGuranatorDisplayName=name,ProcNum=entry?.PriKey??0 });
							amountLeft-=amountSplit;
						}
					}
					ListPayments.Add(payment);
					return true;
				case "DeleteCreditCard_20_1_1"://patNum,creditCardNum
					ListCreditCards.RemoveAll(x => x.PatNum==Param<long>(0) && x.CreditCardNum==Param<long>(1));
					return true;
			}
			return false;
		}
	}
}
