/*
 * Defines the catalogue of report parameters and the kind of input control each one takes. Every
 * ReportParamType member has an explicit integer. The members from DateTimeFrom through
 * ShowExistingPat pair a Description label with a ReportParam attribute whose ParamUiType names
 * one ReportParamUiTye kind. None, Tag and the members from IsClinicsEnabled on carry no
 * attributes. ReportParamUiTye lists five input kinds plus None, and its later names are aliases
 * that reuse the numbers of the earlier ones.
 */
namespace RenneRen
{
    /// <summary>
    /// Values run from 0 to 77 with no gaps. Because each number is written out, moving a member
    /// leaves its value unchanged, but editing a number changes which member an integer cast to
    /// this type maps to.
    /// </summary>
    public enum ReportParamType
    {
        /// <summary>
        /// None is 0, so default(ReportParamType) and any unassigned field of this type read as
        /// None.
        /// </summary>
        None = 0,
        /// <summary>
        /// Tag carries neither a Description nor a ReportParam attribute, unlike every member from
        /// DateTimeFrom through ShowExistingPat.
        /// </summary>
        Tag = 1,
        /// <summary>
        /// The Description text is the label, here ending in a colon. ParamUiType DateTime has the
        /// same value as ReportParamUiTye.DatePicker, since both are 1.
        /// </summary>
        [System.ComponentModel.Description("Date From:")]
        [ReportParam(ParamUiType = ReportParamUiTye.DateTime)]
        DateTimeFrom = 2,
        [System.ComponentModel.Description("Date To:")]
        [ReportParam(ParamUiType = ReportParamUiTye.DateTime)]
        DateTimeTo = 3,
        /// <summary>
        /// MultiSelection, which is also SelectableList (4), matches the List-named members that
        /// take several picks at once.
        /// </summary>
        [System.ComponentModel.Description("Provider(s):")]
        [ReportParam(ParamUiType = ReportParamUiTye.MultiSelection)]
        ListProvNums = 4,
        [System.ComponentModel.Description("Adjustment Type(s):")]
        [ReportParam(ParamUiType = ReportParamUiTye.MultiSelection)]
        ListAdjTypes = 5,
        [System.ComponentModel.Description("Billing Type(s):")]
        [ReportParam(ParamUiType = ReportParamUiTye.MultiSelection)]
        ListBillingTypes = 6,
        [System.ComponentModel.Description("Clinic(s):")]
        [ReportParam(ParamUiType = ReportParamUiTye.MultiSelection)]
        ListClinicNums = 7,
        /// <summary>
        /// SingleSelection, which is also SelectableListPicker (5), means one choice from a list.
        /// </summary>
        [System.ComponentModel.Description("Options:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        RpBrokenAppointmentsByProcListOptions = 8,
        [System.ComponentModel.Description("Sort By:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        SortBy = 9,
        [System.ComponentModel.Description("Broken Appt. Procedure:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        BrokenApptProcedure = 10,
        /// <summary>
        /// Checkbox (2) marks an on/off parameter; it has no alias among the ReportParamUiTye
        /// names.
        /// </summary>
        [System.ComponentModel.Description("Show Recall Appointments:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowRecall = 11,
        [System.ComponentModel.Description("Show New Patient Appointments:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowNewPat = 12,
        [System.ComponentModel.Description("Show \"Note\" Appointments:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowNoteAppts = 13,
        [System.ComponentModel.Description("Show Asap:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IsShowASAP = 14,
        /// <summary>
        /// String (3), which is also StringEntry, takes free text such as a partial carrier name.
        /// </summary>
        [System.ComponentModel.Description("Enter a few letters of the name of the insurance carrier:")]
        [ReportParam(ParamUiType = ReportParamUiTye.String)]
        TextCarrier = 15,
        [System.ComponentModel.Description("Claim Filter:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        ClaimStatusFilter = 16,
        [System.ComponentModel.Description("Exclude patients with no production:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ExcludeNoProd = 17,
        [System.ComponentModel.Description("Include address information:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IncludeAddress = 18,
        [System.ComponentModel.Description("Show Clinic Breakdown:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowClinicBreakdown = 19,
        [System.ComponentModel.Description("Show Clinic Info:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowClinicInfo = 20,
        [System.ComponentModel.Description("Include Unearned:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IncludeUnearned = 21,
        /// <summary>
        /// PPOWriteoffDateCalc is SingleSelection, as are IsIndividual, IsFirstPresented,
        /// IsGrossProduction, IsPresenter, IsDetailed and IsPatientMode below. Despite names that
        /// read like flags, each takes one choice from a list rather than a checkbox.
        /// </summary>
        [System.ComponentModel.Description("Show Insurance Writeoffs:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        PPOWriteoffDateCalc = 22,
        [System.ComponentModel.Description("Individual Claims:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        IsIndividual = 23,
        [System.ComponentModel.Description("Enter the first few letters of the Discount Plan description (or leave blank):")]
        [ReportParam(ParamUiType = ReportParamUiTye.String)]
        DiscountPlanDescription = 24,
        /// <summary>
        /// Year is a String entry rather than a DateTime, so its value comes in as text.
        /// </summary>
        [System.ComponentModel.Description("Year:")]
        [ReportParam(ParamUiType = ReportParamUiTye.String)]
        Year = 25,
        [System.ComponentModel.Description("Show Procedures Completed Before Insurance Added:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowProcsBeforeInsAdded = 26,
        [System.ComponentModel.Description("Show Procedures In Process:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowProcsInProcess = 27,
        [System.ComponentModel.Description("Include Medical Procedures:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IncludeMedicalProcs = 28,
        [System.ComponentModel.Description("Group by Procedure:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        GroupByProc = 29,
        [System.ComponentModel.Description("Order Presented:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        IsFirstPresented = 30,
        [System.ComponentModel.Description("Calculated Production:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        IsGrossProduction = 31,
        [System.ComponentModel.Description("User Displayed:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        IsPresenter = 32,
        /// <summary>
        /// ListUserNums and ListHiddenUnearnedTypeDefNums follow the List-prefix pattern and are
        /// MultiSelection, like ListProvNums and ListClinicNums.
        /// </summary>
        [System.ComponentModel.Description("User(s):")]
        [ReportParam(ParamUiType = ReportParamUiTye.MultiSelection)]
        ListUserNums = 33,
        [System.ComponentModel.Description("Report Type:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        IsDetailed = 34,
        [System.ComponentModel.Description("Unearned Types:")]
        [ReportParam(ParamUiType = ReportParamUiTye.MultiSelection)]
        ListHiddenUnearnedTypeDefNums = 35,
        [System.ComponentModel.Description("Patient or Drug:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        IsPatientMode = 36,
        [System.ComponentModel.Description("Enter the first few letters of the patient's last name, or the drug name, or leave blank (all)")]
        [ReportParam(ParamUiType = ReportParamUiTye.String)]
        TextPatientDrug = 37,
        [System.ComponentModel.Description("Include procedures with no notes on any procedure for the same day:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IsIncludeNoNotes = 38,
        [System.ComponentModel.Description("Include procedures with a note that is unsigned:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IsIncludeUnsignedNotes = 39,
        [System.ComponentModel.Description("Group By:")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        GroupBy = 40,
        [System.ComponentModel.Description("Report Type")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        ReportType = 41,
        /// <summary>
        /// HasAddress has nearly the same label and the same Checkbox kind as IncludeAddress (18).
        /// It is still a separate value, so code keyed on the number tells the two apart.
        /// </summary>
        [System.ComponentModel.Description("Include address information")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        HasAddress = 42,
        [System.ComponentModel.Description("Only include new patients")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        IsNewPatOnly = 43,
        [System.ComponentModel.Description("Type")]
        [ReportParam(ParamUiType = ReportParamUiTye.SingleSelection)]
        ProcedureGrouping = 44,
        [System.ComponentModel.Description("Only for procedure codes similar to:")]
        [ReportParam(ParamUiType = ReportParamUiTye.String)]
        ProcCode = 45,
        /// <summary>
        /// ShowExistingPat is the last member with attributes. It pairs with ShowRecall, ShowNewPat
        /// and ShowNoteAppts, which are all Checkbox kinds.
        /// </summary>
        [System.ComponentModel.Description("Show Existing Patient Appointments:")]
        [ReportParam(ParamUiType = ReportParamUiTye.Checkbox)]
        ShowExistingPat = 46,
        /// <summary>
        /// From here to the end, no member has a Description or ReportParam attribute, so none of
        /// them declares a label or an input kind.
        /// </summary>
        IsClinicsEnabled = 47,
        HasAllProvs = 48,
        IsMedicalOrClinic = 49,
        FinanceChargeAdjustmentType = 50,
        UseInternationalToothNumbers = 51,
        StringEndYear = 52,
        //The params that the demo reports read.
        AdjTypeList = 53,
        AgingType = 54,
        BalanceType = 55,
        BillingTypeSelect = 56,
        CapComplProvType = 57,
        ClaimsByCarrier = 58,
        ClinicNums = 59,
        CommStatus = 60,
        CreatedDate = 61,
        DateType = 62,
        DoIncludePatPhone = 63,
        DoesShowPatAndDate = 64,
        EnumDrugReport = 65,
        GroupByType = 66,
        HasGroupByProv = 67,
        InsPlanSelect = 68,
        InternalReportType = 69,
        IsRollup = 70,
        PatientProcedureStatus = 71,
        ProdType = 72,
        ProvList = 73,
        ReceivedOrder = 74,
        TreatPresenter = 75,
        ViewProcedures = 76,
        ViewType = 77,
    }

    /// <summary>
    /// Five input kinds plus None at 0, which is also the default of this type.
    /// </summary>
    public enum ReportParamUiTye
    {
        None = 0,
        DateTime = 1,
        Checkbox = 2,
        String = 3,
        MultiSelection = 4,
        SingleSelection = 5,
        //The same kinds under the names that the report page uses.
        DatePicker = DateTime,
        StringEntry = String,
        SelectableList = MultiSelection,
        SelectableListPicker = SingleSelection
    }
}
