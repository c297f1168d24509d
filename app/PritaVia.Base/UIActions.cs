using System;

namespace PritaVia.Base {
	///<summary>The app's moves between foreground and background, raised by the platform's head.</summary>
	public static class UIActions {
		public static EventHandler OnEnteringForeground;
		public static EventHandler OnEnteringBackground;
		///<summary>After the app came back (its activity resumed).</summary>
		public static EventHandler OnPostResume;
		///<summary>When the user last left the app, for the lock after a time away.</summary>
		public static DateTime TimeUserLeftApp;
	}
}
