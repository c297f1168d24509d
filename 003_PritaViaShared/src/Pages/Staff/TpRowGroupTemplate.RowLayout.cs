/*
 * Builds one horizontal row of seven labels, each bound by property path to the row's binding
 * context.
 */
using PritaVia.Base;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneRen;
using WeldaNex;

namespace PritaVia.Shared.Pages.Staff {
  public partial class TpRowGroupTemplate:ContentViewBase {

    private View CreateRowLayout() {
      StackLayout stackLayout=new StackLayout();
      stackLayout.Orientation=StackOrientation.Horizontal;
      // Children are laid out left to right in the order added, so this order sets the column
      // order.
      stackLayout.Children.Add(CreateBoundLabel("Description"));
      stackLayout.Children.Add(CreateBoundLabel("Code"));
      stackLayout.Children.Add(CreateBoundLabel("FeeDisplayStr"));
      stackLayout.Children.Add(CreateBoundLabel("PriInsDisplayStr"));
      stackLayout.Children.Add(CreateBoundLabel("SecInsDisplayStr"));
      stackLayout.Children.Add(CreateBoundLabel("DiscountDisplayStr"));
      stackLayout.Children.Add(CreateBoundLabel("PatDisplayStr"));
      return stackLayout;
    }

    private static Label CreateBoundLabel(string path) {
      Label label=new Label();
      // No source is given, so the binding resolves the path against the label's inherited
      // BindingContext.
      label.SetBinding(Label.TextProperty,path);
      return label;
    }
  }
}
