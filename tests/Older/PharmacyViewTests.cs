/*
 * Builds the older pharmacy view over a pharmacy view model and walks its logical tree to check
 * the bound labels, that the empty fax label is hidden, and that the view model reports a map.
 */
using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;
using PharmacyVM = PritaVia.Shared.eClipboard.Staff.PharmacyVM;
using PritaVia.Shared.MobileWeb;
using RenneRen;
using Xamarin.Forms;
using Xunit;

namespace Tests.Older {
	///<summary>The older mobile web's pharmacy view: the details of the pharmacy chosen in the list.</summary>
	public class PharmacyViewTests {
		/// <summary>
		/// Depth-first over LogicalChildren, yielding each parent before its children.
		/// </summary>
		private static IEnumerable<Element> Descendants(Element element) {
			foreach(Element child in ((IElementController)element).LogicalChildren) {
				yield return child;
				foreach(Element inner in Descendants(child)) {
					yield return inner;
				}
			}
		}

		[Fact]
		public void PharmacyView_ShowsTheChosenPharmacy_AndItsFaxOnlyWhenItHasOne() {
			TestPlatform.Init();
			Injection.IsUnitTesting=true;
			new Application { Resources=new PritaViaResourceDictionary() };
			PharmacyView view=new PharmacyView();
			// The chosen pharmacy has no fax, so its fax label binds to "Fax: " alone.
			view.BindingContext=new PharmacyVM { SelectedItem=new PharmacyX { StoreName="Main Street Drug",Phone="555-0100",Address="1 Main St",City="Salem",State="OR" } };
			List<Label> listLabels=Descendants(view).OfType<Label>().ToList();
			Assert.Contains(listLabels,x => x.Text=="Phone: 555-0100");
			Assert.Contains(listLabels,x => x.Text=="Address: 1 Main St");
			Assert.Contains(listLabels,x => x.Text=="City: Salem");
			// Single also requires exactly one fax label; with no fax it is present but not
			// visible.
			Assert.False(listLabels.Single(x => x.Text=="Fax: ").IsVisible);
			Assert.True(((PharmacyVM)view.BindingContext).IsMapAvailable);
		}
	}
}
