using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>The date picker that ODDatePicker shows (a platform may draw it in its own way).</summary>
	public class AltDatePicker : DatePicker {
	}
}
