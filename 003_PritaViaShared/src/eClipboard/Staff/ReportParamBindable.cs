/*
 * Wraps a report parameter so the UI can bind to it; the generic subclass adds nothing beyond
 * requiring a parameter of a matching value type.
 */
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class ReportParamBindable : ExtendedBindableObject
    {
        public ReportParam ReportParam { get; set; }
        public ReportParamBindable(ReportParam param)
        {
            ReportParam = param;
        }
    }
    
    public class ReportParamBindable<T> : ReportParamBindable
    {
        public ReportParamBindable(ReportParam<T> param) : base(param)
        {
        }
    }
}
