/*
 * The tests run the medical code search view model against the demo code service. Each search's
 * results follow the CodeSearchType set before it.
 */
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Tests.ODMobile;
using Xunit;

namespace Tests.eClipboard {
	///<summary>Medical info's code search: the codes of the kind searched for (demo services), none for a blank search.</summary>
	public class MedicalCodeSearchTests {
		[Fact]
		public void CodeSearch_FindsCodesOfTheKindSearched_AndNoneForABlankSearch() {
			ODMobileApp.Start(container => container.Register<IMedicalCodes,MedicalCodesDemo>());
			MedicalCodeSearchVM vm=new MedicalCodeSearchVM { CodeSearchType=MedicalCodeType.Icd10X };
			vm.SearchText="shig";
			// The ICD-10 search "shig" must return exactly these four codes, in this order.
			Platform.MainLoop.Run(vm.SearchForCodes(true));
			Assert.Equal(new[] { "A03","A03.0","A03.1","A03.2" },vm.ListItems.Cast<Icd10X>().Select(x => x.Icd10Code));
			vm.CodeSearchType=MedicalCodeType.RxNormX;
			vm.SearchText="aspart";
			Platform.MainLoop.Run(vm.SearchForCodes(true));
			Assert.All(vm.ListItems,x => Assert.IsType<RxNormX>(x));
			// A search of one space counts as blank, and it empties the list left by the previous
			// search.
			vm.SearchText=" ";
			Platform.MainLoop.Run(vm.SearchForCodes(true));
			Assert.Empty(vm.ListItems);
		}
	}
}
