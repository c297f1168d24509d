using System.Threading.Tasks;

namespace PritaVia.Base {
	///<summary>Base of the demo services (user name 'demo'), which answer from made-up data instead of the office's web service.</summary>
	public abstract class DemoAbs {
		///<summary>How long a demo call takes, as a call to the office would.</summary>
		public static int DelayMS { get; set; }=300;

		///<summary>Waits as long as a call to the office would take (not under unit tests).</summary>
		public static Task Delay() {
			return Injection.IsUnitTesting ? Task.CompletedTask : Task.Delay(DelayMS);
		}
	}
}
