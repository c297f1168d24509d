using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace Tests.Staff {
	public class PerioTests {
		///<summary>The demo's perio service, keeping what is saved (the demo's save keeps nothing); its exam list's load fails while IsListFailing.</summary>
		private class PerioSaved : IPerio {
			private readonly PerioDemo _demo=new PerioDemo();
			public readonly Dictionary<long,List<PerioMeasureX>> DictSaved=new Dictionary<long,List<PerioMeasureX>>();
			public bool IsListFailing;
			public Task<List<PerioExamX>> GetPerioExamsForPatient(long patNum) => IsListFailing ? throw new WebException() : _demo.GetPerioExamsForPatient(patNum);
			public Task DeleteExam(long perioExamNum,long userNumOverride=0) => _demo.DeleteExam(perioExamNum,userNumOverride);
			public Task<List<PerioMeasureX>> GetMeasurementsForExam(long perioExamNum) => _demo.GetMeasurementsForExam(perioExamNum);
			public Task<PerioExamX> CreateNewExam(long patNum,long userNumOverride=0) => _demo.CreateNewExam(patNum,userNumOverride);
			public Task<PerioExamX> CreateCopyExam(long existingExamNum) => _demo.CreateCopyExam(existingExamNum);
			public Task<long> CreatePerioChartPdf(long pat,long perioExamNum) => _demo.CreatePerioChartPdf(pat,perioExamNum);
			public Task<PerioExamXAndMeasureX> GetPerioExamXAndMeasureX(long perioExamNum) => _demo.GetPerioExamXAndMeasureX(perioExamNum);
			public Task SaveMeasurementsForExam(long perioExamNum,List<PerioMeasureX> listMeasurements) {
				DictSaved[perioExamNum]=listMeasurements;
				return Task.CompletedTask;
			}
		}

		///<summary>The number of the screen's line that is just the text.</summary>
		private static int Line(string screenText,string text) {
			return int.Parse(screenText.Split('\n').First(x => x.EndsWith(". "+text)).Split('.')[0]);
		}

		[Fact]
		public void PerioExam_OpensFromTheList_TakesValues_SavesThemOnLeaving_AndItsSettingsChangeTheEntry() {
			PerioSaved perio=new PerioSaved();
			StaffApp.Start(container => container.Register<IPerio>(perio));
			//As the clinician home opens it for the chosen patient.
			Platform.MainLoop.Run(ViewManager.ShowPerioList(PatientInfoDemo.GetDemoPats().First()));
			var screen=new Platform.Screen();
			Assert.Contains("Patient was exceptionally receptive.",screen.Render());
			Assert.True(screen.Tap(screen.Find("Patient was exceptionally receptive.")));
			Platform.MainLoop.Pump();
			PerioExamEditPage page=Assert.IsType<PerioExamEditPage>(NavigationManager.Inst.GetTopPage());
			PerioExamEditVM vm=(PerioExamEditVM)page.BindingContext;
			Assert.Equal(2,vm.PerioExam.PerioExamNum);
			//Perio settings (More Options, Settings): one value a press instead of three.
			screen.Render();
			screen.Tap(screen.Find("[toolbar] More Options"));
			Platform.MainLoop.Pump();
			screen.Render();
			screen.Tap(screen.Find("Settings"));
			Platform.MainLoop.Pump();
			string text=screen.Render();
			Assert.True(screen.Tap(Line(text,"Auto Triplets")+1));
			Platform.MainLoop.Pump();
			//A tap beside each popup closes it.
			Platform.MainLoop.Run(((PerioExamEditSettingsVM)PopupNavigation.Instance.PopupStack.Last().BindingContext).CloseCommand.ExecuteAsync());
			Platform.MainLoop.Run(((PerioExamEditMoreOptionsVM)PopupNavigation.Instance.PopupStack.Last().BindingContext).CloseCommand.ExecuteAsync());
			Platform.MainLoop.Pump();
			Assert.Empty(PopupNavigation.Instance.PopupStack);
			Assert.True(vm.IsEnteringTriplets);
			//A press of 3 fills the tooth's three surfaces on this side.
			PerioToothBindable tooth=vm.ToothBindableCur;
			Assert.True(screen.Tap(Line(screen.Render(),"3")));
			Platform.MainLoop.Pump();
			//The chart's cells: tooth 1 shows its three values, tooth 2 the next three (5) red from the office's limit (4) on, its first with a
			//bleeding mark; the cell entered next (tooth 3's first) has a dark border.
			Injection.ResolveCache<MobileCacheX>().PerioRedProbe=4;
			Assert.True(screen.Tap(Line(screen.Render(),"5")));
			Platform.MainLoop.Pump();
			vm.ListPerioToothBindables[1].SetBleedingFlag(BleedingFlags.Blood,PerioDirection.TopLeft);
			List<Frame> Cells(int toothNum) => ((Grid)((StackLayout)new PerioToothTop { Tooth=vm.ListPerioToothBindables[toothNum-1] }.Content).Children[2]).Children.Cast<Frame>().ToList();
			Label Value(Frame cell) => (Label)((StackLayout)cell.Content).Children[0];
			Assert.Equal(new[] { "3","3","3","","","" },Cells(1).Select(x => Value(x).Text));
			Assert.Equal(new[] { Color.Black,Color.Red },new[] { Value(Cells(1)[0]).TextColor,Value(Cells(2)[0]).TextColor });
			Assert.Equal(new[] { true,false },Cells(2).Take(2).Select(x => ((StackLayout)((StackLayout)x.Content).Children[1]).Children[0].IsVisible));
			Assert.Equal(new[] { Color.Black,Color.Gray },Cells(3).Take(2).Select(x => x.BorderColor));
			Platform.MainLoop.Run(NavigationManager.Inst.PopAsync());
			Platform.MainLoop.Pump();
			PerioMeasureX measure=perio.DictSaved[2].Single(x => x.IntTooth==tooth.ToothNum);
			Assert.Equal(PerioSequenceType.Probing,measure.SequenceType);
			Assert.Equal(new[] { 3,3,3,-1,-1,-1 },new[] { measure.MBvalue,measure.Bvalue,measure.DBvalue,measure.MLvalue,measure.Lvalue,measure.DLvalue });
		}

		[Fact]
		public void PerioList_WhoseLoadFailed_ListsTheExamAddedNext() {
			StaffApp.Start(container => container.Register<IPerio>(new PerioSaved { IsListFailing=true }));
			var screen=new Platform.Screen();
			Platform.MainLoop.Run(ViewManager.ShowPerioList(PatientInfoDemo.GetDemoPats().First()));
			PerioExamListVM vm=(PerioExamListVM)NavigationManager.Inst.GetTopPage().BindingContext;
			screen.TapWhenShown("[Ok]");//The load's connection error.
			Platform.MainLoop.Run(vm.NewExamCommand.ExecuteAsync());
			Assert.Equal(new long[] { 1 },vm.ListPerioExams.Select(x => x.PerioExamNum));
		}

		[Fact]
		public void PerioExam_VoiceEntryThatStops_HidesTheRecordingSign() {
			StaffApp.Start(container => container.Register<IPerio>(new PerioSaved()));
			Platform.MainLoop.Run(ViewManager.ShowPerioList(PatientInfoDemo.GetDemoPats().First()));
			var screen=new Platform.Screen();
			screen.TapWhenShown("Patient was exceptionally receptive.");
			PerioExamEditPage page=Assert.IsType<PerioExamEditPage>(NavigationManager.Inst.GetTopPage());
			//The stand-in device has no speech recognizer: voice entry stops at once with its error.
			screen.TapWhenShown("[toolbar] STT");
			Assert.Contains("Speech to text encountered an error",screen.Render());
			Assert.Equal(0,page.FindByName<Frame>("_recordingFrame").Opacity);
		}
	}
}
