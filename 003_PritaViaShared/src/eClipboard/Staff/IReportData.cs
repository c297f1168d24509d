/*
 * Fetches a report's data table and its parameters, keyed by ReportParamType in a
 * ConcurrentDictionary, from the same kind of request.
 */
using System.Threading.Tasks;
using PritaVia.Base;
using RenneRen;

using System.Collections.Concurrent;

namespace PritaVia.Shared.eClipboard.Staff
{
	public interface IReportData : IInjectionWeb
	{
		Task<ReportX> GetReportDataTable(ReportRequestX request);
		
		Task<ConcurrentDictionary<ReportParamType,IReportParam>> GetParamData(ReportRequestX request);
	}
}
