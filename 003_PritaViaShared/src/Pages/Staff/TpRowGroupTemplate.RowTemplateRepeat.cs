/*
 * Builds a row template in which each item becomes a one-row, six-column grid of labels, bound
 * left to right to Description, fee, primary insurance, secondary insurance, discount and patient
 * display strings.
 */
using Xamarin.Forms;
using PritaVia.ViewModels;
using PritaVia.Views.Staff;
using RenneRen;
using PritaVia.Base;
using PritaVia.Misc;
using WeldaNex;
using PritaVia.Dispatch;

namespace PritaVia.Shared.Pages.Staff {
	public partial class TpRowGroupTemplate : ContentViewBase {
		private DataTemplate CreateRowTemplate() {
			// The lambda runs once for each displayed item, so every row gets its own grid and
			// labels, bound to that item's BindingContext.
			return new DataTemplate(() => {
				Grid grid=new Grid();
				// Star widths split the width evenly, one sixth per column, so this count must
				// match the six columns used below.
				for(int i=0;i<6;i++) {
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
				}
				Label labelDescription=new Label();
				labelDescription.SetBinding(Label.TextProperty,nameof(TpRowX.Description));
				// Add(view, column, row) puts this label in column 0; every label uses row 0.
				grid.Children.Add(labelDescription,0,0);
				Label labelFee=new Label();
				labelFee.SetBinding(Label.TextProperty,nameof(TpRowX.FeeDisplayStr));
				grid.Children.Add(labelFee,1,0);
				Label labelPriIns=new Label();
				labelPriIns.SetBinding(Label.TextProperty,nameof(TpRowX.PriInsDisplayStr));
				grid.Children.Add(labelPriIns,2,0);
				Label labelSecIns=new Label();
				labelSecIns.SetBinding(Label.TextProperty,nameof(TpRowX.SecInsDisplayStr));
				grid.Children.Add(labelSecIns,3,0);
				Label labelDiscount=new Label();
				labelDiscount.SetBinding(Label.TextProperty,nameof(TpRowX.DiscountDisplayStr));
				grid.Children.Add(labelDiscount,4,0);
				Label labelPat=new Label();
				labelPat.SetBinding(Label.TextProperty,nameof(TpRowX.PatDisplayStr));
				grid.Children.Add(labelPat,5,0);
				return grid;
			});
		}
	}
}
