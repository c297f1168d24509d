/*
 * Opens the provider select popup over three providers, filters the list by search text and taps
 * one provider. It then checks the filtered list, the chosen provider and that the popup stack is
 * empty.
 */
using System.Collections.Generic;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Rg.Plugins.Popup.Services;
using Tests.ODMobile;
using Xunit;

namespace Tests.Small {
	public class ProviderSelectTests {
		private static ProviderX Prov(long provNum,string fName,string lName,string abbr) {
			// PreferredName is left blank, so searches can match only the first name, last name or
			// abbreviation.
			return new ProviderX { ProvNum=provNum,FName=fName,LName=lName,Abbreviation=abbr,PreferredName="" };
		}

		[Fact]
		public void ProviderSelect_SearchFiltersByAnyName_AndATapChoosesAndCloses() {
			ODMobileApp.Start(container => container.Register<IPageNavigation,PageNavigation>());
			List<ProviderX> listProvs=new List<ProviderX> { Prov(1,"Ann","Lee","AL"),Prov(2,"Bob","Smith","DOC2"),Prov(3,"Cy","Ng","SMI") };
			//As the view manager opens it: a popup over the page, its view model holding the choice.
			ProviderSelectVM vm=new ProviderSelectVM(listProvs);
			Platform.MainLoop.Run(NavigationManager.Inst.PushPopupAsync(new ProviderSelectPage(vm)));
			Assert.Single(PopupNavigation.Instance.PopupStack);
			// "sm" matches Smith by last name and SMI by abbreviation, which keeps providers 2 and
			// 3 and drops Ann Lee.
			vm.SearchText="sm";
			Platform.MainLoop.Run(vm.SearchTextChanged.ExecuteAsync());
			Assert.Equal(new long[] { 2,3 },vm.FilteredListProviders.ConvertAll(x => x.ProvNum));
			// The tapped item is a new object holding only the key, yet the chosen provider is the
			// list's own object, so the choice is matched by ProvNum.
			Platform.MainLoop.Run(vm.ItemSelectedCommand.ExecuteAsync(new ProviderX { ProvNum=3 }));
			Assert.Same(listProvs[2],vm.SelectedProvider);
			Assert.Empty(PopupNavigation.Instance.PopupStack);
		}
	}
}
