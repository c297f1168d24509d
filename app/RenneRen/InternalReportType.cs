/*
 * None of the members sets a value, so each member takes its position, counting from None at 0.
 * Adding, removing or moving a member shifts the number of every member after it. Each Rp member
 * carries a Description, whose text is the shown name and can differ from the member name. Each
 * also carries a ReportInternalType, which puts it in a list (Daily, Monthly, List, ProdInc or
 * PublicHealth) at the place its Order gives. Declaration order plays no part in that place.
 */
using System.ComponentModel;

namespace RenneRen {
	///<summary>The internal reports of the office program that a ReportRequestX asks for. ReportListVM lists a member under the ReportInternalTypeAttribute it carries; ReportXParams sets up each one's parameters. The reports that ReportXParams knows are listed (their attribute gives the list and the order in it, the description gives the name shown).</summary>
	public enum InternalReportType {
		/// <summary>
		/// Value 0, which a field of this type holds until it is set. It has no attribute, so it is
		/// in none of the lists.
		/// </summary>
		None,
		Adjustments,
		AdjustmentsList,
		Benchmark_006x,
		CDAnet,
		Canceled,
		Capitation,
		CarrierStatement,
		Checkout,
		ClaimsPaid,
		ClaimsReceivable,
		CompletedProductionReceived,
		DailyAppointmentList,
		DailyPaymentReport,
		DiscountPlanRef,
		DiscountPlans,
		EhrMeasureEvents,
		IncomeTxfr,
		InsuranceVerificationList,
		Insurance_Verification,
		MedicationProductivity,
		Medication_Add,
		MissingPlannedComplete,
		MissingPlannedCompleteProc,
		MonthlyProduction,
		/// <summary>
		/// A separate value from RpNewPatients. Only that member carries the attributes that put it
		/// in a list.
		/// </summary>
		NewPatients,
		PatFeesSum,
		PatientAppointments,
		PatientBalances,
		PatientFees,
		PatientListDetailed,
		Patient_Ledger,
		Patient_Proc_Status,
		PresenterMotivator,
		PresenterTracker,
		ProcedureLog,
		ProcedureLogIncomplete,
		ProcedureOverview,
		Production,
		ProductionAdjustment,
		ProductionAndIncome,
		ProductionAnnual,
		ProductionByPatient,
		ProductionCustom,
		ProductionDaily,
		ProductionMonthly,
		ProductionPaymentPlan,
		ProductionProvider,
		ProductionTotals,
		ProviderProduction,
		PtList,
		ReceiptList,
		/// <summary>
		/// The List group, by Order: Active Patients 0, Appointments 1, Birthdays 2, Broken
		/// Appointments by Procedure 3, by Adjustment 4, by Status 5, Discount Plans 6, Insurance
		/// Companies 7, New Patients 8, Prescriptions 9, Procedure Codes 10, Referral Analysis 11,
		/// Service Date View 12, Treatment Finder 13. In each group the Orders run from 0 with no
		/// gap or repeat.
		/// </summary>
		[Description("Active Patients")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=0)]
		RpActivePatients,
		/// <summary>
		/// The Daily group, by Order: Adjustments 0, Payments 1, Procedures 2, Writeoffs 3,
		/// Incomplete Procedure Notes 4, Routing Slips 5, Unfinalized Insurance Payments 6, Patient
		/// Portion Uncollected 7.
		/// </summary>
		[Description("Adjustments")]
		[ReportInternalType(ListType=InternalReportListType.Daily,Order=0)]
		RpAdjSheet,
		/// <summary>
		/// The Monthly group has 18 members at Orders 0 to 17, led by Aging of A/R 0, Insurance
		/// Aging 1 and Custom Aging 2. Orders count within one list, so this 0 and the 0 of
		/// Adjustments in the Daily list don't clash.
		/// </summary>
		[Description("Aging of A/R")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=0)]
		RpAging,
		[Description("Appointments")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=1)]
		RpAppointments,
		[Description("Birthdays")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=2)]
		RpBirthday,
		/// <summary>
		/// Order 4 places this after Broken Appointments by Procedure (3), even though that member
		/// is declared below this one.
		/// </summary>
		[Description("Broken Appointments by Adjustment")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=4)]
		RpBrokenAppointmentsByAdj,
		[Description("Broken Appointments by Procedure")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=3)]
		RpBrokenAppointmentsByProc,
		[Description("Broken Appointments by Status")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=5)]
		RpBrokenAppointmentsByStatus,
		[Description("Capitation Utilization")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=4)]
		RpCapitation,
		[Description("Claims Not Sent")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=3)]
		RpClaimNotSent,
		[Description("Custom Aging")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=2)]
		RpCustomAging,
		[Description("Dynamic Payment Plans Overcharged")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=10)]
		RpDPPOvercharged,
		/// <summary>
		/// The only member put in the PublicHealth list, so it has Order 0.
		/// </summary>
		[Description("Dental Sealant Measure")]
		[ReportInternalType(ListType=InternalReportListType.PublicHealth,Order=0)]
		RpDentalSealantMeasure,
		[Description("Discount Plans")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=6)]
		RpDiscountPlan,
		[Description("Finance Charges")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=5)]
		RpFinanceCharge,
		[Description("Hidden Payment Splits")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=15)]
		RpHiddenPaySplits,
		[Description("Insurance Aging")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=1)]
		RpInsAging,
		[Description("Insurance Companies")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=7)]
		RpInsCo,
		[Description("Insurance Overpaid")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=13)]
		RpInsOverpaid,
		[Description("New Patients")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=8)]
		RpNewPatients,
		[Description("Outstanding Insurance Claims")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=6)]
		RpOutstandingIns,
		[Description("PPO Writeoffs")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=8)]
		RpPPOwriteoff,
		[Description("Patient Portion Uncollected")]
		[ReportInternalType(ListType=InternalReportListType.Daily,Order=7)]
		RpPatPortionUncollected,
		[Description("Payment Plans")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=9)]
		RpPayPlan,
		[Description("Payments")]
		[ReportInternalType(ListType=InternalReportListType.Daily,Order=1)]
		RpPaySheet,
		[Description("Prescriptions")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=9)]
		RpPrescriptions,
		[Description("Presented Treatment Production")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=16)]
		RpPresentedTreatmentProduction,
		[Description("Procedure Codes")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=10)]
		RpProcCodes,
		[Description("Procedures Not Billed to Insurance")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=7)]
		RpProcNotBilledIns,
		/// <summary>
		/// The shown name, Incomplete Procedure Notes, differs from the member name. Lists show the
		/// Description.
		/// </summary>
		[Description("Incomplete Procedure Notes")]
		[ReportInternalType(ListType=InternalReportListType.Daily,Order=4)]
		RpProcNote,
		[Description("Procedures Overpaid")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=14)]
		RpProcOverpaid,
		[Description("Procedures")]
		[ReportInternalType(ListType=InternalReportListType.Daily,Order=2)]
		RpProcSheet,
		[Description("Production Goal")]
		[ReportInternalType(ListType=InternalReportListType.ProdInc,Order=6)]
		RpProdGoal,
		/// <summary>
		/// The ProdInc group, by Order: Today 0, Yesterday 1, This Month 2, Last Month 3, This Year
		/// 4, More Options 5, Production Goal 6. Most of these Descriptions name a period, not a
		/// report.
		/// </summary>
		[Description("Today")]
		[ReportInternalType(ListType=InternalReportListType.ProdInc,Order=0)]
		RpProdIncDay,
		[Description("Last Month")]
		[ReportInternalType(ListType=InternalReportListType.ProdInc,Order=3)]
		RpProdIncLastMonth,
		[Description("This Month")]
		[ReportInternalType(ListType=InternalReportListType.ProdInc,Order=2)]
		RpProdIncMonth,
		[Description("More Options")]
		[ReportInternalType(ListType=InternalReportListType.ProdInc,Order=5)]
		RpProdIncMoreOptions,
		[Description("This Year")]
		[ReportInternalType(ListType=InternalReportListType.ProdInc,Order=4)]
		RpProdIncThisYear,
		[Description("Yesterday")]
		[ReportInternalType(ListType=InternalReportListType.ProdInc,Order=1)]
		RpProdIncYesterday,
		[Description("Receivables Breakdown")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=11)]
		RpReceivablesBreakdown,
		[Description("Referral Analysis")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=11)]
		RpReferralAnalysis,
		[Description("Routing Slips")]
		[ReportInternalType(ListType=InternalReportListType.Daily,Order=5)]
		RpRouting,
		[Description("Service Date View")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=12)]
		RpServiceDateView,
		[Description("Treatment Plan Presentation Statistics")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=17)]
		RpTreatPlanPresentationStatistics,
		[Description("Treatment Finder")]
		[ReportInternalType(ListType=InternalReportListType.List,Order=13)]
		RpTreatmentFinder,
		[Description("Unearned Income")]
		[ReportInternalType(ListType=InternalReportListType.Monthly,Order=12)]
		RpUnearnedIncome,
		[Description("Unfinalized Insurance Payments")]
		[ReportInternalType(ListType=InternalReportListType.Daily,Order=6)]
		RpUnfinalizedInsPay,
		[Description("Writeoffs")]
		[ReportInternalType(ListType=InternalReportListType.Daily,Order=3)]
		RpWriteoffSheet,
		/// <summary>
		/// Sheets and the members after it carry no attributes again. They take the positions that
		/// follow RpWriteoffSheet.
		/// </summary>
		Sheets,
		SubscriberList,
		/// <summary>
		/// A separate value from RpTreatmentFinder, which is the member listed as Treatment Finder
		/// in the List group.
		/// </summary>
		TreatmentFinder,
		WriteOffTotals,
	}
}
