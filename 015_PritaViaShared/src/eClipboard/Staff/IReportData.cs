using System.Collections.Concurrent;
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	/// <summary>
	/// GetParamData returns a concurrent dictionary keyed by ReportParamType, so it holds at most
	/// one parameter per type.
	/// </summary>
	public interface IReportData:IInjectionWeb {
		/// <summary>
		/// Gets the report's data.
		/// </summary>
		/// <param name="request">The request for the report.</param>
		Task<ReportX> GetReportDataTable(ReportRequestX request);

		/// <summary>
		/// returns fields #1 to #20 from the LorraRen.eReport table from the database.
		/// </summary>
		/// <param name="request">take special note of the reportRequestType property</param>
		Task<ConcurrentDictionary<ReportParamType, IReportParam>> GetParamData(ReportRequestX request);
	}
}
