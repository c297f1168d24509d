/*
 * Lists the kinds of parameter a report can take, as an enum whose members get implicit int values
 * from their position. The members from DateTimeFrom through ListPatientStatuses each carry a
 * Description attribute holding prompt text and a ReportParam attribute whose ParamUiType names
 * the kind of entry: DateTime, SingleSelection, MultiSelection, Checkbox or String. The members at
 * the start and end carry neither attribute, so code that reads these attributes has to handle
 * them being absent.
 */
using System;
using System.ComponentModel;
namespace RenneRen
{
    /// <summary>
    ///  This order of this enum must stay  like it is
    ///  Report parameter types are always an int, so we don't need a value, order does the trick
    /// </summary>
    public enum ReportParamType
    {
        /// <summary>
        /// None is 0, the default value of this type, so a ReportParamType field left unassigned
        /// reads as None.
        /// </summary>
        None,
        /// <summary>
        /// Tag is 1 and, like None, has no Description or ReportParam attribute.
        /// </summary>
        Tag,
        /// <summary>
        /// Counting from None at 0, DateTimeFrom is 2 and DateTimeTo is 3. Inserting a member
        /// anywhere above shifts the value of every member after it.
        /// </summary>
        [Description("Date From:")]
        [ReportParam(ParamUiType = ReportParamUiTye.DateTime)]
        DateTimeFrom,
        [Description("Date To:")]
		[ReportParam(ParamUiType = ReportParamUiTye.DateTime)]
		DateTimeTo,
        /// <summary>
        /// The List-prefixed members use MultiSelection, each paired with a plural prompt such as
        /// "Provider(s):".
        /// </summary>
        [Description("Provider(s):")]
        [ReportParam(ParamUiType = ReportParamUiTye.MultiSelection)]
        ListProvNums,
        [Description("Adjustment Type(s):")]
        [ReportParam(ParamUiType = ReportParamUiTye.MultiSelection)]
        ListAdjTypes,
        [Description("Billing Type(s):")]
        [ReportParam(ParamUiType = ReportParamUiTye.MultiSelection)]
        ListBillingTypes,
        [Description("Clinic(s):")]
        [ReportParam(ParamUiType = ReportParamUiTye.MultiSelection)]
        ListClinicNums,
        [Description("Options:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        RpBrokenAppointmentsByProcListOptions,
        [Description("Sort By:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        SortBy,
        [Description("Broken Appt. Procedure:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        BrokenApptProcedure,
        /// <summary>
        /// Yes/no options such as ShowRecall use Checkbox.
        /// </summary>
        [Description("Show Recall Appointments:")]
		[ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
		ShowRecall,
        [Description("Show New Patient Appointments:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowNewPat,
        [Description("Show \"Note\" Appointments:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowNoteAppts,
        [Description("Show Asap:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IsShowASAP,
        /// <summary>
        /// String members take free text. The prompts for TextCarrier and, further down,
        /// DiscountPlanDescription and TextPatientDrug ask for the leading letters of a name.
        /// </summary>
        [Description("Enter a few letters of the name of the insurance carrier:")]
        [ReportParam(ParamUiType = ReportParamUiTye.String)]
        TextCarrier,
        [Description("Claim Filter:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        ClaimStatusFilter,
        [Description("Exclude patients with no production:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ExcludeNoProd,
        /// <summary>
        /// IncludeAddress and HasAddress further down have the same prompt text apart from the
        /// trailing colon, yet they are separate values.
        /// </summary>
        [Description("Include address information:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IncludeAddress,
        [Description("Show Clinic Breakdown:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowClinicBreakdown,
        [Description("Show Clinic Info:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowClinicInfo,
        [Description("Include Unearned:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IncludeUnearned,
        /// <summary>
        /// PPOWriteoffDateCalc and several yes/no-style names below, such as IsIndividual and
        /// IsDetailed, use SingleSelection rather than Checkbox, so a member's name does not show
        /// its entry kind.
        /// </summary>
        [Description("Show Insurance Writeoffs:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        PPOWriteoffDateCalc,
        [Description("Individual Claims:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        IsIndividual,
        [Description("Enter the first few letters of the Discount Plan description (or leave blank):")]
        [ReportParam(ParamUiType = ReportParamUiTye.String)]
        DiscountPlanDescription,
        /// <summary>
        /// Year is entered as a String, not as a DateTime.
        /// </summary>
        [Description("Year:")]
        [ReportParam(ParamUiType = ReportParamUiTye.String)]
        Year,
        [Description("Show Procedures Completed Before Insurance Added:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowProcsBeforeInsAdded,
        [Description("Show Procedures In Process:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowProcsInProcess,
        [Description("Include Medical Procedures:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IncludeMedicalProcs,
        [Description("Group by Procedure:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        GroupByProc,
        [Description("Order Presented:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        IsFirstPresented,
        [Description("Calculated Production:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        IsGrossProduction,
        [Description("User Displayed:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        IsPresenter,
        [Description("User(s):")]
        [ReportParam(ParamUiType = ReportParamUiTye.MultiSelection)]
        ListUserNums,
        /// <summary>
        /// IsDetailed and ReportType both use the prompt wording "Report Type", but they are
        /// distinct members with distinct values.
        /// </summary>
        [Description("Report Type:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        IsDetailed,
        [Description("Unearned Types:")]
        [ReportParam(ParamUiType = ReportParamUiTye.MultiSelection)]
        ListHiddenUnearnedTypeDefNums,
        [Description("Patient or Drug:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        IsPatientMode,
        [Description("Enter the first few letters of the patient's last name, or the drug name, or leave blank (all)")]
        [ReportParam(ParamUiType = ReportParamUiTye.String)]
        TextPatientDrug,
        [Description("Include procedures with no notes on any procedure for the same day:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IsIncludeNoNotes,
        [Description("Include procedures with a note that is unsigned:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IsIncludeUnsignedNotes,
        [Description("Group By:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        GroupBy,
        [Description("Report Type")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        ReportType,
        /// <summary>
        /// HasAddress is a Checkbox like IncludeAddress. Code that reads one does not see the
        /// other, because they are different enum values.
        /// </summary>
        [Description("Include address information")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        HasAddress,
        [Description("Only include new patients")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IsNewPatOnly,
        [Description("Type")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        ProcedureGrouping,
        [Description("Only for procedure codes similar to:")]
        [ReportParam(ParamUiType = ReportParamUiTye.String)]
        ProcCode,
        /// <summary>
        /// ShowExistingPat sits after ProcCode rather than next to ShowNewPat. Moving it beside
        /// ShowNewPat would renumber every member in between.
        /// </summary>
        [Description("Show Existing Patient Appointments:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowExistingPat,
		/// <summary>
		/// ListPatientStatuses is the last member with attributes. Everything after it has no
		/// prompt or entry kind.
		/// </summary>
		[Description("Patient Status(s):")]
        [ReportParam(ParamUiType = ReportParamUiTye.MultiSelection)]
        ListPatientStatuses,
		/// <summary>
		/// IsClinicsEnabled through UseInternationalToothNumbers carry no Description or
		/// ReportParam attribute, so a lookup of either attribute on them finds nothing.
		/// </summary>
		IsClinicsEnabled,
        HasAllProvs,
        IsMedicalOrClinic,
        FinanceChargeAdjustmentType,
        /// <summary>
        /// UseInternationalToothNumbers has the highest value. Adding a new member after it leaves
        /// all existing values unchanged.
        /// </summary>
        UseInternationalToothNumbers,
    }
}
