using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>Reports the touches on the element that it is added to (press, move, release ...), each with its finger's id and place. The
	///platform's effect named "PritaVia.TouchEffect" calls OnTouchAction.</summary>
	public class TouchEffect : RoutingEffect {
		public event TouchActionEventHandler TouchAction;

		///<summary>Whether the element keeps the touch's moves after the finger leaves it.</summary>
		public bool Capture { get; set; }

		public TouchEffect() : base("PritaVia.TouchEffect") {
		}

		public void OnTouchAction(Element element,TouchActionEventArgs args) {
			TouchAction?.Invoke(element,args);
		}
	}

	public class TouchActionEventArgs : System.EventArgs {
		///<summary>Tells the fingers apart.</summary>
		public long Id { get; }
		public TouchActionType TouchActionType { get; }
		public Point Location { get; }
		public bool IsInContact { get; }

		public TouchActionEventArgs(long id,TouchActionType touchActionType,Point location,bool isInContact) {
			Id=id;
			TouchActionType=touchActionType;
			Location=location;
			IsInContact=isInContact;
		}
	}
}
