/*
 * Forwards report parameter and report data requests to ReportXsDto and awaits each result before
 * returning it.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Common;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff {
	public class ReportData:IReportData {
		/// <summary>
		/// Parameters come back keyed by ReportParamType in a concurrent dictionary.
		/// </summary>
		public async Task<ConcurrentDictionary<ReportParamType,IReportParam>> GetParamData(ReportRequestX request) {
			return await ReportXsDto.GetParamData_20_4_1(request);
		}

		public async Task<ReportX> GetReportDataTable(ReportRequestX request) {
			return await ReportXsDto.GetReport_20_4_1(request);
		}
	}
}
