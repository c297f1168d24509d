using RenneRen;
using Xunit;

namespace Tests.RenneRen {
	public class HqLoginTests {
		[Fact]
		public void EConnectorVersionStr_ReadsMajorAndMinor_AndFallsBackOnBadText() {
			HqLoginResultX result=new HqLoginResultX { EConnectorVersionStr="22.4.31.0" };
			Assert.Equal(new System.Version(22,4),result.ODMajorVersion);
			result.EConnectorVersionStr="not a version";
			// Text that does not parse gives 0.0 rather than an exception.
			Assert.Equal(new System.Version(0,0),result.ODMajorVersion);
		}
	}
}
