using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>Chooses the template of an item of ODMultiFloatingButtonView: the content behind the buttons for the item that holds ViewBehind, a
	///floating button for the others.</summary>
	public class ODMultiFloatingButtionViewTemplateSelector : DataTemplateSelector {
		public DataTemplate FloatingButtonDataTemplate { get; set; }
		public DataTemplate ViewBehindDataTemplate { get; set; }

		protected override DataTemplate OnSelectTemplate(object item,BindableObject container) {
			return (item is FloatingButtonData data && data.ViewBehind!=null) ? ViewBehindDataTemplate : FloatingButtonDataTemplate;
		}
	}
}
