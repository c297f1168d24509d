// Stand-in for the office's reports, a part of the office's web service (OfficeStandIn.cs): the report pages' calls (ReportXs) ask for a report's
// parameter data (the lists that its filters offer: the office's providers, its clinics, the ways to sort) and for the report, which the office
// runs on what it keeps, filtered by the parameters sent. It runs Active Patients and Appointments; another report is not served.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PritaVia.Base;
using RenneRen;
using RenneRen.Extensions;

namespace Platform {
	public partial class OfficeServer {
		///<summary>Answers the report pages' calls for a report that the office runs (false for another method or report): the report's parameter data, or
		///the report.</summary>
		private bool AnswerReports(string method,List<string> listParams,out object result) {
			result=null;
			if(!method.In("GetParamData_20_4_1","GetReport_20_4_1")) {
				return false;
			}
			ReportRequestX request=XamConvert.DeserializeObject<ReportRequestX>(listParams[0]);
			if(!request.InternalType.In(InternalReportType.RpActivePatients,InternalReportType.RpAppointments)) {
				return false;
			}
			if(method=="GetParamData_20_4_1") {
				//The options of each list that the report's filters ask for. The office has no clinics (IsClinicsEnabled stays false), so no clinic to
				//pick, and it keeps no billing types.
				var dictParams=new ConcurrentDictionary<ReportParamType,IReportParam>(request.ReportParams.DictParams);
				foreach(SelectableReportParam selectableParam in dictParams.Values.OfType<SelectableReportParam>()) {
					selectableParam.ListAllOptions=ReportOptions(selectableParam.ParamType);
				}
				result=dictParams;
				return true;
			}
			result=RunReport(request);
			return true;
		}

		///<summary>The options of a report's list: All or one of the office's providers; the order of the rows; none for another list.</summary>
		private List<ReportParamOption> ReportOptions(ReportParamType paramType) {
			switch(paramType) {
				case ReportParamType.ListProvNums://All: -1, the key that ReportXParams reads as all
					return ListRows.Where(x => x.SignalType==SignalType.Provider).Select(x => (ProviderX)x.XamModel)
						.Select(x => new ReportParamOption { Key=x.ProvNum,UiLabel=x.DisplayName }).Prepend(new ReportParamOption { Key=-1,UiLabel="All",IsSelected=true }).ToList();
				case ReportParamType.SortBy:
					return new List<ReportParamOption> { new ReportParamOption { Key=0,UiLabel="Time",IsSelected=true },new ReportParamOption { Key=1,UiLabel="Patient" } };
			}
			return new List<ReportParamOption>();
		}

		///<summary>Runs the report on the office's appointments from the date to the date (whole days) of the provider and clinics picked (none or All: each):
		///Active Patients lists the patients that they saw, Appointments lists them, in the order picked.</summary>
		private ReportX RunReport(ReportRequestX request) {
			ReportXParams reportParams=request.ReportParams;
			reportParams.TryGetParamValue(ReportParamType.DateTimeFrom,out DateTime dateFrom);
			reportParams.TryGetParamValue(ReportParamType.DateTimeTo,out DateTime dateTo);
			reportParams.TryGetSelectableListKeys(ReportParamType.ListProvNums,out List<long> listProvNums);
			reportParams.TryGetSelectableListKeys(ReportParamType.ListClinicNums,out List<long> listClinicNums);
			List<AppointmentX> listApts=ListAppointments.FindAll(x => x.AptDateTime.Date>=dateFrom.Date && x.AptDateTime.Date<=dateTo.Date
				&& (listProvNums.Count==0 || listProvNums.Contains(x.ProvNum)) && (listClinicNums.Count==0 || listClinicNums.Contains(x.ClinicNum)));
			string ProvName(long provNum) => (ListRows.Find(x => x.SignalType==SignalType.Provider && x.PrimaryKey==provNum)?.XamModel as ProviderX)?.DisplayName??"";
			var table=new DataTable(request.InternalType.GetDescription());
			if(request.InternalType==InternalReportType.RpActivePatients) {
				table.Columns.AddRange(new[] { "Name","Provider","Address","Wireless Phone","Email" }.Select(x => new DataColumn(x)).ToArray());
				foreach(IGrouping<PatientX,AppointmentX> group in listApts.GroupBy(x => ListPatients.Find(y => y.PatNum==x.PatNum)).OrderBy(x => x.Key.DisplayFullName)) {
					PatientX patient=group.Key;
					table.Rows.Add(patient.DisplayFullName,ProvName(group.First().ProvNum),patient.FullAddress,patient.WirelessPhone,patient.Email);
				}
			}
			else {
				reportParams.TryGetSelectableListKeys(ReportParamType.SortBy,out List<long> listSortBy);
				table.Columns.AddRange(new[] { "Date","Time","Patient","Provider","Wireless Phone" }.Select(x => new DataColumn(x)).ToArray());
				foreach(AppointmentX apt in listApts.OrderBy(x => listSortBy.FirstOrDefault()==1 ? ListPatients.Find(y => y.PatNum==x.PatNum).DisplayFullName : "")
					.ThenBy(x => x.AptDateTime))
				{
					PatientX patient=ListPatients.Find(x => x.PatNum==apt.PatNum);
					table.Rows.Add(apt.AptDateTime.ToShortDateString(),apt.AptDateTime.ToShortTimeString(),patient.DisplayFullName,ProvName(apt.ProvNum),patient.WirelessPhone);
				}
			}
			var dataSet=new DataSet();
			dataSet.Tables.Add(table);
			return new ReportX { InternalType=request.InternalType,ReportParams=reportParams,UserNum=request.UserNum,ClinicNum=request.ClinicNum,DataSet=dataSet,
				DictTableColumns=new Dictionary<string,List<ReportColumn>> { { table.TableName,table.Columns.Cast<DataColumn>().Select(x => new ReportColumn { Title=x.ColumnName })
				.ToList() } } };
		}
	}
}
