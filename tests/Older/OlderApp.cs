using System.Collections.Generic;
using System.Linq;
using Platform;
using PritaVia.Base;
using Xamarin.Forms;

namespace Tests.Start.Older {
	///<summary>The app as on the host, signed in to the demo office of a version that starts the older flows (19.2).</summary>
	public abstract class OlderApp : AppOnHost {
		///<summary>Starts the target's app and signs in to the demo office of version 19.2.</summary>
		protected string SignIn(string target) {
			Head.Start(target);
			Type("[entry] User Name","demo");
			Type("[entry password]","19.2");
			return Tap("LOGIN");
		}

		///<summary>The screen once it shows the text (or the last screen, for the assert to show).</summary>
		protected string Shows(string line) {
			WaitFor(line);
			return Screen.Render();
		}

		protected static IEnumerable<Element> Descendants(Element element) {
			foreach(Element child in ((IElementController)element).LogicalChildren) {
				yield return child;
				foreach(Element inner in Descendants(child)) {
					yield return inner;
				}
			}
		}

		protected static Page PageShown => Presenter.CurrentPage;
	}
}
