namespace PritaVia.Shared.Pages.Staff {
	///<summary>What the edit page's layout in code (TreatPlanModuleEditPlanPage.Layout.cs) names and no part holds: the page under the name that its layout registers
	///(the cards' bindings reach the page's commands through it), and the loaders of the procedure card templates, for a tablet (ProcTabletLoader) and a
	///phone (ProcMobileLoader), each building the card that TreatPlanModuleEditPlanPage.ProcCard.cs lays out.</summary>
	public partial class TreatPlanModuleEditPlanPage {
		private TreatPlanModuleEditPlanPage _EditPlanPage;

		private class ProcTabletLoader {
			internal object[] parentValues;
			internal TreatPlanModuleEditPlanPage root;

			internal object LoadDataTemplate() {
				return root.CreateProcTemplateView();
			}
		}

		private sealed class ProcMobileLoader : ProcTabletLoader {
		}
	}
}
