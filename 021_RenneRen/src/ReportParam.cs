/*
 * Non-generic abstract base, so parameters with different value types can share one ReportParam or
 * IReportParam list.
 */
namespace RenneRen
{
    public interface IReportParam
    {
        ReportParamType ParamType { get; set; }
    }

    public abstract class ReportParam : IReportParam
    {
        public ReportParamType ParamType { get; set; }

        public ReportParam(ReportParamType parmaType)
        {
            this.ParamType = parmaType;
        }
    }
}
