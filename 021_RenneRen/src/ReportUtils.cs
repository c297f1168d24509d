using System;
using System.Collections.Generic;

namespace RenneRen
{
    public class ReportColumn
    {
        public string Title { get; set; }
        public string PropertyName { get; set; }
        public string StringFormat { get; set; }
        public bool AllowSort { get; set; }
        public ColumnLogicType ValueModification { get; set; }
    }

    public enum ColumnLogicType
    {
        None,
        AgeCalculation,
        /// <summary>
        /// DateDiffYears has the same value as AgeCalculation (1). ToString returns only one of the
        /// two names.
        /// </summary>
        DateDiffYears = AgeCalculation
    }

    /// <summary>
    /// The type for the report param to be used in order for the external desktop application to know which UI container it should render the param in.
    /// </summary>
    public class ReportParamAttribute : Attribute
    {
        /// <summary>
        /// ReportParamUiTye is used as named; the property defaults to that enum's zero value.
        /// </summary>
        public ReportParamUiTye ParamUiType { get; set; }

        public ReportParamAttribute() : base()
        {
            
        }
    }

    /// <summary>
    /// Due to reports changing often. To construct new reports we needed a way for the Xamarin application to know which internal reports exist on the desktop application.
    /// This attribute should be attached to any properties (fields, getters, setters) to indicate the property is a part of an internal report, what position the property should
    /// exist within that list, and if the option should be shown.
    /// </summary>
    public class ReportInternalTypeAttribute : Attribute
    {
        public InternalReportListType ListType { get; set; }
        public int Order { get; set; }
        /// <summary>
        /// Defaults to Live, so a property tagged without a State is shown.
        /// </summary>
        public InternalReportState State { get; set; } = InternalReportState.Live;
        public string InternalName { get; set; }

        public ReportInternalTypeAttribute() : base()
        {

        }
    }

    public enum InternalReportListType
    {
        /// <summary>
        /// None (0) is what ListType holds when the attribute leaves it unset.
        /// </summary>
        None,
        /// <summary>
        /// ReportTableId.ProductionIncome
        /// </summary>
        ProdInc,
        /// <summary>
        /// ReportTableId.DailySummary
        /// </summary>
        Daily,
        /// <summary>
        /// ReportTableId.MonthlySummary
        /// </summary>
        Monthly,
        /// <summary>
        /// ReportTableId.ListOfReports
        /// </summary>
        List,
        /// <summary>
        /// ReportTableId.PublicHealth_*
        /// </summary>
        PublicHealth,
        //The same lists under the names that the report list page uses.
        ProductionIncome = ProdInc,
        /// <summary>
        /// Aliases share values: ProductionIncome == ProdInc and Other == List. A switch cannot use
        /// both names as separate cases.
        /// </summary>
        Other = List,
    }

    /// <summary>
    /// State removes an internal report from showing to the user.
    /// Must be a Live report to show to the user
    /// </summary>
    public enum InternalReportState
    {
        /// <summary>
        /// None is 0, but the attribute defaults State to Live, so None appears only when set
        /// explicitly.
        /// </summary>
        None,
        Live,
        DebugOnly,
        //The same states under the names that the report list page uses.
        Active = Live,
        /// <summary>
        /// Hidden is the same value as DebugOnly, and Active the same as Live.
        /// </summary>
        Hidden = DebugOnly,
    }
}
