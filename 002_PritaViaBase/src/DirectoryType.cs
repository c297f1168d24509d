using System.ComponentModel;

namespace PritaVia.Base
{
    /// <summary>
    /// Directory Types in the Patient App
    /// </summary>
    public enum DirectoryType
    {
        /// <summary>
        /// None is zero and has no Description; every other member's Description matches its name
        /// exactly.
        /// </summary>
        None = 0,
        [Description("TreatmentPlans")]
        TreatmentPlans = 1,
        [Description("Statements")]
        Statements = 2,
        [Description("PaymentPlans")]
        PaymentPlans = 3,
        [Description("PerioCharts")]
        PerioCharts = 4,
        [Description("PatientImages")]
        PatientImages = 5,
        [Description("Sheets")]
        Sheets = 6,
        //The folders that the payment page (statements it opens) and the file list (documents it opens) clear when they close.
        [Description("Local")]
        Local = 7,
        [Description("eClipboardTemporary")]
        eClipboardTemporary = 8,
        [Description("ExamSheets")]
        ExamSheets = 9,
        [Description("Documents")]
        Documents = 10,
        [Description("Cached")]
        Cached = 11,
        [Description("PDF")]
        PDF = 12,
        [Description("eClipboard_Documents")]
        eClipboard_Documents = 13,
        //The same folders under the names that the eClipboard pages give them.
        CheckinTreatplan = TreatmentPlans,
        Treatment_Plan = TreatmentPlans,
        EClipboardPaymentPlans = PaymentPlans,
        Payment_Plan = PaymentPlans,
        Temp = eClipboardTemporary,
        Temporary = eClipboardTemporary,
        Cache = Cached,
    }
}
