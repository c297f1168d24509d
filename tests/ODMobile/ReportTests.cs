/*
 * Drives the staff app's reports over the demo report data. A report is picked from the report
 * list, and its filters are set either on their bindables or by typing and tapping on the rendered
 * screen. Running it must raise no alert and must carry the values chosen. A last test taps a
 * radial graph before any data is bound. OpenReport does the shared setup and returns only once
 * the chosen report's filters have loaded, and every alert is recorded as "title message" in the
 * list passed in.
 */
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
		///<summary>As More Options opens Reports: the report list beside the report, the report chosen from the list, its filters loaded.</summary>
		private static ReportVM OpenReport(InternalReportType internalType,List<string> alerts) {
			// The container gets only IReportData, as ReportDataDemo.
			ODMobileApp.Start(container => container.Register<IReportData,ReportDataDemo>());
			// The push is not awaited, so a pump follows to let it go on before an item is picked.
			NavigationManager.Inst.PushAsync(ViewManager.ReportsVC.GetPrimaryPage(out ReportListVM listVM));
			Platform.MainLoop.Pump();
			// The other reports are searched before the daily ones, and First throws if the type
			// is in neither list. Setting SelectedItem is what puts the report beside the list for
			// GetSecondaryContext to return.
			listVM.SelectedItem=listVM.ListOtherItems.Concat(listVM.ListDailyItems).First(x => x.InternalType==internalType);
			Platform.MainLoop.Pump();
			Assert.True(ViewManager.ReportsVC.GetSecondaryContext(out Page _,out ReportVM vm));
			// An alert is recorded instead of shown, and the completed task keeps the caller from
			// waiting on a dialog.
			vm.SetDisplayAlertFunc((title,message,cancel) => { alerts.Add(title+" "+message); return Task.CompletedTask; });
			// Polls every 50 ms until ListSheetFieldBindables has been set.
			Platform.MainLoop.Run(Task.Run(async () => { while(vm.ListSheetFieldBindables==null) { await Task.Delay(50); } }));
			return vm;
		}

		[Fact]
		public void Report_RunsWithItsFilters_ASingleChoiceListKeepsOnePick() {
			var alerts=new List<string>();
			ReportVM vm=OpenReport(InternalReportType.RpNewPatients,alerts);
			//The filters: a date, a check box and the providers' list, as the filter page binds them.
			List<ReportParamBindable> filters=vm.ListSheetFieldBindables;
			// The indexes used below rest on this order: 0 is Date From, 2 the address check box
			// and 4 the providers' list.
			Assert.Equal(new[] { "Date From:","Date To:","Include address information:","Exclude patients with no production:","Provider(s):" },
				filters.Select(x => x.ReportParam.ParamType.GetDescription()));
			((ReportParam<System.DateTime>)filters[0].ReportParam).Value=new System.DateTime(2026,11,1);
			((ReportParam<bool>)filters[2].ReportParam).Value=true;
			//The providers' list takes one provider: picking one leaves it alone picked.
			var providers=(SelectableListBindable)filters[4];
			// On a single-choice list, selecting one option must leave it the only one selected.
			providers.ListOptions.First(x => x.UiLabel=="Provider 2").IsSelected=true;
			Assert.Equal(new[] { "Provider 2" },providers.ListOptions.Where(x => x.IsSelected).Select(x => x.UiLabel));
			Platform.MainLoop.Run(vm.RunReport.ExecuteAsync());
			Assert.Empty(alerts);
			// The date set on the filter must be found in the selected report's parameters after
			// the run.
			Assert.Equal(new System.DateTime(2026,11,1),((ReportParam<System.DateTime>)vm.SelectedItem.ReportParams.DictParams[ReportParamType.DateTimeFrom]).Value);
			// Exactly one table must come back, and it must have rows.
			Assert.NotEmpty(Assert.Single(vm.ListDataTables).ListViewDataSource);
		}

		[Fact]
		public void ReportFilters_TheTextTypedAndEachPickOfAMultiSelectList_GoWithTheReport() {
			var alerts=new List<string>();
			ReportVM vm=OpenReport(InternalReportType.RpProcSheet,alerts);
			//The gear opens the filters; the clinics' list opens from its header, Clear empties it, two clinics are checked.
			Platform.MainLoop.Run(vm.EditReportParams.ExecuteAsync());
			var screen=new Platform.Screen();
			screen.Render();
			// The text typed here must end up as the ProcCode parameter checked at the end.
			Assert.True(screen.Type(screen.Find("[editor] :"),"D01"));
			foreach(string line in new[] { "Clinic(s):","[button] Clear","Clinic 1","Clinic 3" }) {
				// The clinic rows are tapped one position past where their label is found. The
				// header and Clear are tapped where found, and the screen is pumped and rendered
				// again so the next Find sees the change.
				Assert.True(screen.Tap(screen.Find(line)+(line.StartsWith("Clinic ") ? 1 : 0)),line);
				Platform.MainLoop.Pump();
				screen.Render();
			}
			// Clear left nothing else checked, so exactly the two picks show, joined by a comma.
			Assert.Contains("Clinic 1, Clinic 3",screen.Render());
			screen.Tap(screen.Find("[button] Done"));
			Platform.MainLoop.Pump();
			Platform.MainLoop.Run(vm.RunReport.ExecuteAsync());
			Assert.Empty(alerts);
			Assert.Equal("D01",((ReportParam<string>)vm.Report.ReportParams.DictParams[ReportParamType.ProcCode]).Value);
			// The keys must be 1 and 3, in that order.
			Assert.Equal(new long[] { 1,3 },((SelectableReportParam)vm.Report.ReportParams.DictParams[ReportParamType.ListClinicNums]).ListSelectedOptions.Select(x => x.Key));
		}

		[Fact]
		public void RadialGraph_ATapBeforeItsDataIsBound_KeepsTheFirstRingSelected() {
			// Started with no services, so the graph has no data bound.
			ODMobileApp.Start();
			var graph=new PritaVia.Shared.Controls.Graphs.RadialGraphMulti();
			// With no data, the index must end at 1.
			graph.IterateSelected_Command.Execute(null);
			Assert.Equal(1,graph.ListDataObjectsIndex);
		}
	}
}
