using Platform;
using Xunit;

namespace Tests {
	///<summary>A person on the host's screen, as the tests of the whole app drive it: each step waits for the line that it needs to show.</summary>
	public static class ScreenSteps {
		///<summary>The number of the first line that holds the text, once the screen shows it (as a person waits for the page to come up); 0
		///when it has not shown in 15 seconds.</summary>
		public static int WaitFor(this Screen screen,string line) {
			for(var stop=System.Diagnostics.Stopwatch.StartNew();stop.ElapsedMilliseconds<15000;) {
				MainLoop.Pump();
				screen.Render();
				if(screen.Find(line)>0) {
					return screen.Find(line);
				}
				System.Threading.Thread.Sleep(20);
			}
			return 0;
		}

		///<summary>Types into the first line that holds the text, once shown, and shows the screen again.</summary>
		public static string TypeWhenShown(this Screen screen,string line,string text) {
			Assert.True(screen.Type(screen.WaitFor(line),text),line+"\n"+screen.Render());
			MainLoop.Pump();
			return screen.Render();
		}

		///<summary>Taps the first line that holds the text, once shown, and shows the screen again.</summary>
		public static string TapWhenShown(this Screen screen,string line) {
			//The screen is shown for the failure alone: shown here, it would take the toasts that the tap shows.
			if(!screen.Tap(screen.WaitFor(line))) {
				Assert.Fail(line+"\n"+screen.Render());
			}
			MainLoop.Pump();
			return screen.Render();
		}
	}
}
