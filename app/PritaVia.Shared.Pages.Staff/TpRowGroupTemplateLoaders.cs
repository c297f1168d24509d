namespace PritaVia.Shared.Pages.Staff {
	///<summary>The field that the row group's other card loaders (pieces of parts 017 and 018) read and that no part holds: the chain of
	///parents that the template's creator hands them, nearest first, where their resource and name lookups search.</summary>
	public partial class TpRowGroupTemplate {
		private sealed partial class TemplateLoader {
			internal object[] parentValues;
		}

		private sealed partial class DataTemplateLoader {
			internal object[] parentValues;
		}

		private sealed partial class ProcRowCardClippedLoader {
			internal object[] parentValues;
		}

		private sealed partial class ProcRowCardGridLoader {
			internal object[] parentValues;
		}
	}
}
