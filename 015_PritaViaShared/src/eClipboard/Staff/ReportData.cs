/*
 * Live report service that passes each request unchanged to ReportXsDto, aliased XSA, and awaits
 * the parameter data or the report table.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;
using PritaVia.Base;

using RenneRen;
using XSA = RenneRen.ReportXsDto;

namespace PritaVia.Shared.eClipboard.Staff {
	public class ReportData :IReportData {
		public async Task<ConcurrentDictionary<ReportParamType, IReportParam>> GetParamData(ReportRequestX request) {
			return await XSA.GetParamData_20_4_1(request);
		}

		public async Task<ReportX> GetReportDataTable(ReportRequestX request) {
			return await XSA.GetReport_20_4_1(request);
		}
	}
}
