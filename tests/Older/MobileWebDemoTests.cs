using System.Threading.Tasks;
using PritaVia.Shared.MobileWeb;
using Xunit;

namespace Tests.Older {
	///<summary>The older mobile web's demo office, which its staff sign-in and its caches read.</summary>
	public class MobileWebDemoTests {
		[Fact]
		public async Task MWLoginDemo_KnowsOnlyTheDemoDoctor_WhateverTheCase() {
			MWLoginDemo login=new MWLoginDemo();
			Assert.Equal(1,await login.GetUserIdentifier("DoctorDemo","any"));
			//Zero: no such user, the sign-in fails.
			Assert.Equal(0,await login.GetUserIdentifier("nurse","any"));
		}
	}
}
