/*
 * Shows a treatment plan module's procedures in a popup, each paired with a flag for whether it
 * already matches an active plan procedure. The view model builds that list once in its
 * constructor, and its close command pops the popup.
 */
namespace PritaVia.Shared.Pages.Staff {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Xamarin.Forms.Xaml;
	using Xamarin.Forms;
	using SkiaSharp;
	using Plugin.Media.Abstractions;
	using PritaVia.Base;
	using RenneRen;
	using xBase = PritaVia.Base;
	using xData = RenneRen;
	using Shared;

	public partial class TreatPlanModuleEditPlanAddProcPopup: PopupPageBase
	{
		public TreatPlanModuleEditPlanAddProcPopup()
		{
			InitializeComponent();
		}
	}

	public class TreatPlanModuleEditPlanAddProcVM : ViewModelBase
	{
		public List<TreatPlanModuleAddProcedureXItem> ListProcsToAdd
		{
			// Reads fall back to an empty list until the constructor assigns one.
			get => GetBindableProperty(() => ListProcsToAdd, new List<TreatPlanModuleAddProcedureXItem>());
			set => SetBindableProperty(() => ListProcsToAdd, value);
		}

		public IAsyncCommand CloseCommand
		{
			get => SetCommandReentranceBlockAsync(
				() => CloseCommand,
				async () => {
					await NavigationManager.Inst.PopPopupAsync();
				});
		}

		public TreatPlanModuleEditPlanAddProcVM(TreatmentPlanModuleDataX treatmentPlanModuleDataX)
		{
			// A procedure counts as in the plan when any active procedure has the same ProcNum;
			// for example, ProcNum 7 among the active ones gives AddToPlan true.
			ListProcsToAdd = treatmentPlanModuleDataX.ListProcedures.Select(x => new TreatPlanModuleAddProcedureXItem {
				Proc = x,
				AddToPlan = treatmentPlanModuleDataX.ListActiveProcForTP.Exists(y => x.ProcNum == y.ProcNum)
			}).ToList();
		}
	}

	public class TreatPlanModuleAddProcedureXItem
	{
		public ProcedureX Proc { get; set; }
		public bool AddToPlan { get; set; }
	}
}
