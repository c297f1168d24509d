/*
 * Opens the exam sheet list for patient 1 through the eClipboard view manager, as the clinician
 * home does, and drives it on the text screen. The demo has no sheets, so the list shows its empty
 * message before and after filtering. The test checks that the date range picked on the filter
 * page reaches the view model. It then checks that adding is refused twice, first by a demo-mode
 * message and then by a message saying there are no sheet definitions, after which the list shows
 * again with no popups left.
 */
using System;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Staff;
using Xamarin.Forms;
using Xunit;
using ViewManager = PritaVia.Shared.eClipboard.ViewManager;

namespace Tests.Staff {
	public class ExamSheetTests {
		[Fact]
		public void ExamSheets_ListThePatients_FilterByTheDatesPicked_AndTheDemoRefusesToAdd() {
			StaffApp.Start();
			// The current patient is set before the page is built, as the list is for that
			// patient.
			PreferenceXamCache.Inst.CurPatNum=1;
			//As the clinician home opens them for the chosen patient.
			ExamSheetListVM vm=null;
			// vm is filled through the out parameter. The callback reads vm only when a sheet is
			// selected, which is after it has been set.
			Page page=ViewManager.ExamSheetVC.GetPrimaryPage(out vm,async sheet => await ViewManager.OnExamSheetSelected(sheet,vm));
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(page));
			var screen=new Platform.Screen();
			Assert.Contains("The selected patient has no associated exam sheets.",screen.Render());//The demo has none.
			//Filter: Options, Edit Date Range, the dates, OK.
			screen.Tap(screen.Find("plus_solid"));
			Platform.MainLoop.Pump();
			screen.Render();
			screen.Tap(screen.Find("Edit Date Range"));
			Platform.MainLoop.Pump();
			Assert.Contains("ExamSheetFilterPage",screen.Render());
			DateTime dateStart=DateTime.Today.AddMonths(-3);
			DateTime dateEnd=DateTime.Today.AddDays(-1);
			Assert.True(screen.Type(screen.Find("[date]"),dateStart.ToString("d")));
			// The end date field is the line after the "End Date" label, and the start date is the
			// first date field on the page.
			Assert.True(screen.Type(screen.Find("End Date")+1,dateEnd.ToString("d")));
			screen.Tap(screen.Find("[button] OK"));
			Platform.MainLoop.Pump();
			// The view model keeps both dates exactly as they were picked.
			Assert.Equal((dateStart,dateEnd),(vm.dateStart,vm.dateEnd));
			Assert.Contains("The selected patient has no associated exam sheets.",screen.Render());
			//Add: Options, Add Exam Sheet; the demo has no sheet definitions to add from.
			screen.Tap(screen.Find("plus_solid"));
			Platform.MainLoop.Pump();
			screen.Render();
			screen.Tap(screen.Find("Add Exam Sheet"));
			Platform.MainLoop.Pump();
			Assert.Contains("Demo mode currently doesn't support adding new exam sheets.",screen.Render());
			// Each OK dismisses one of the two messages in turn.
			screen.Tap(screen.Find("[OK]"));
			Platform.MainLoop.Pump();
			Assert.Contains("No Exam Sheet Definitions",screen.Render());
			screen.Tap(screen.Find("[OK]"));
			Platform.MainLoop.Pump();
			Assert.Contains("== Exam Sheets ==",screen.Render());
			Assert.Empty(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
		}
	}
}
