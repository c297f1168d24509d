using System;

namespace PritaVia.Base {
	///<summary>Marks a view model whose page ends the patient's session after a time without use (IdleSessionManager).</summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class IdleSessionTrackingAttribute : Attribute {
		///<summary>How long the page may stay unused.</summary>
		public int SecondsMaxIdle { get; }
		///<summary>How long before the end the user is warned.</summary>
		public int SecondsWarning { get; }

		public IdleSessionTrackingAttribute(int secondsMaxIdle,int secondsWarning) {
			SecondsMaxIdle=secondsMaxIdle;
			SecondsWarning=secondsWarning;
		}
	}
}
