using System.Collections.Generic;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Staff {
	///<summary>What the rows view of a priority group lacks in its pieces: the two properties that its static constructor registers, the
	///fields of its row loaders, and the loaders that its code build names. A procedure row is the card of loader ProcRowCardLoader (description, the
	///group's color and the code over the amounts), a subtotal or total row the card of TpRowTemplateLoader (description over the amounts).</summary>
	public partial class TpRowGroupTemplate {
		public static readonly BindableProperty TpRowsProperty;
		public static readonly BindableProperty TpRowsColorProperty;

		///<summary>The group's rows, one card each.</summary>
		public List<TpRowX> TpRows { get => (List<TpRowX>)GetValue(TpRowsProperty); set => SetValue(TpRowsProperty,value); }
		///<summary>The color of the group's priority, shown on each procedure card.</summary>
		public System.Drawing.Color TpRowsColor { get => (System.Drawing.Color)GetValue(TpRowsColorProperty); set => SetValue(TpRowsColorProperty,value); }

		private sealed partial class TpRowTemplateLoader {
			internal object[] parentValues;
			internal TpRowGroupTemplate root;
		}

		private sealed partial class ProcRowCardLoader {
			internal object[] parentValues;
			internal TpRowGroupTemplate root;
		}

		private class ProcRowLoader {
			internal object[] parentValues;
			internal TpRowGroupTemplate root;
			internal object LoadDataTemplate() => new ProcRowCardLoader { parentValues=parentValues,root=root }.LoadDataTemplate();
		}

		private class TotalRowLoader {
			internal object[] parentValues;
			internal TpRowGroupTemplate root;
			internal object LoadDataTemplate() => new TpRowTemplateLoader { parentValues=parentValues,root=root }.LoadDataTemplate();
		}

		private sealed class RowProcMobileLoader : ProcRowLoader { }
		private sealed class RowProcTabletHorizontalLoader : ProcRowLoader { }
		private sealed class RowProcTabletVerticalLoader : ProcRowLoader { }
		private sealed class RowTotalMobileLoader : TotalRowLoader { }
		private sealed class RowTotalTabletLoader : TotalRowLoader { }
		private sealed class RowTotalTabletHorizontalLoader : TotalRowLoader { }
		private sealed class RowTotalTabletVerticalLoader : TotalRowLoader { }
	}
}
