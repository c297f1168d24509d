using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using RenneRen.Extensions;
using Xamarin.Forms;
using Xunit;
using ViewManager = PritaVia.Shared.eClipboard.ViewManager;

namespace Tests.ODMobile {
	public class ReportTests {
		[Fact]
		public void Report_RunsWithItsFilters_ASingleChoiceListKeepsOnePick() {
			ODMobileApp.Start(container => container.Register<IReportData,ReportDataDemo>());
			//As More Options opens Reports: the report list beside the report, a report chosen from the list.
			NavigationManager.Inst.PushAsync(ViewManager.ReportsVC.GetPrimaryPage(out ReportListVM listVM));
			Platform.MainLoop.Pump();
			listVM.SelectedItem=listVM.ListOtherItems.First(x => x.InternalType==InternalReportType.RpNewPatients);
			Platform.MainLoop.Pump();
			Assert.True(ViewManager.ReportsVC.GetSecondaryContext(out Page _,out ReportVM vm));
			var alerts=new List<string>();
			vm.SetDisplayAlertFunc((title,message,cancel) => { alerts.Add(title+" "+message); return Task.CompletedTask; });
			Platform.MainLoop.Run(Task.Run(async () => { while(vm.ListSheetFieldBindables==null) { await Task.Delay(50); } }));
			//The filters: a date, a check box and the providers' list, as the filter page binds them.
			List<ReportParamBindable> filters=vm.ListSheetFieldBindables;
			Assert.Equal(new[] { "Date From:","Date To:","Include address information:","Exclude patients with no production:","Provider(s):" },
				filters.Select(x => x.ReportParam.ParamType.GetDescription()));
			((ReportParam<System.DateTime>)filters[0].ReportParam).Value=new System.DateTime(2026,11,1);
			((ReportParam<bool>)filters[2].ReportParam).Value=true;
			//The providers' list takes one provider: picking one leaves it alone picked.
			var providers=(SelectableListBindable)filters[4];
			providers.ListOptions.First(x => x.UiLabel=="Provider 2").IsSelected=true;
			Assert.Equal(new[] { "Provider 2" },providers.ListOptions.Where(x => x.IsSelected).Select(x => x.UiLabel));
			Platform.MainLoop.Run(vm.RunReport.ExecuteAsync());
			Assert.Empty(alerts);
			Assert.Equal(new System.DateTime(2026,11,1),((ReportParam<System.DateTime>)vm.SelectedItem.ReportParams.DictParams[ReportParamType.DateTimeFrom]).Value);
			Assert.NotEmpty(Assert.Single(vm.ListDataTables).ListViewDataSource);
		}
	}
}
