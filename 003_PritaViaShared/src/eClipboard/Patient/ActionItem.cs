using System;

namespace PritaVia.Shared.eClipboard.Patient {
	/// <summary>
	/// Displayed under the green check(Complete) title
	/// </summary>
	public class ActionItem:PritaVia.Base.ExtendedBindableObject {
		public object Tag;		
		public string Title { get; set; }
		public string Description { get; set; }
		/// <summary>
		/// If set as false, this row will be default disabled with greyed look. 
		/// </summary>
		public bool IsActionNeeded { 
			// A row with no stored value reads as needing action; only setting it to false greys
			// it out.
			get { return GetBindableProperty<bool>(() => IsActionNeeded, true); }
			set { SetBindableProperty<bool>(() => IsActionNeeded, value); }
		}
		public CheckinActionType ActionType { get; set; }

		public bool IsValid<T>() {
			if(Tag == null) {
				return false;
			}
			// The null check above matters: "is" is false for null, so a null Tag never passes
			// even when T is nullable.
			if(!(Tag is T)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// The tag contains a photo, probably from the clipboard
		/// </summary>
		public bool IsPatientPhoto { get; set; }

		public T GetTag<T>() {
			if(!IsValid<T>()) {
				// Throws instead of returning default(T), so callers must check IsValid first.
				throw new Exception("ActionItem.Tag is not a valid " + typeof(T).ToString());
			}
			return (T)Tag;
		}
	}
}
