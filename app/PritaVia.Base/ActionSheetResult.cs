namespace PritaVia.Base {
	///<summary>The answer to an action sheet: cancelled, delete pressed, or the tag of the button pressed.</summary>
	public class ActionSheetResult<T> {
		public bool IsCancelled { get; set; }
		public bool IsDeleted { get; set; }
		public T Tag { get; set; }
	}
}
