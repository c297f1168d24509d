using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>The line where a text message is written (bound to ComposeText) and sent (SendCommand) in a conversation.</summary>
	public class SmsInputView : ContentView {
		public Entry SmsEntry { get; }=new Entry { Placeholder="Message",HorizontalOptions=LayoutOptions.FillAndExpand };

		public SmsInputView() {
			SmsEntry.SetBinding(Entry.TextProperty,"ComposeText",BindingMode.TwoWay);
			Button buttonSend=new Button { Text="Send" };
			buttonSend.SetBinding(Button.CommandProperty,"SendCommand");
			Content=new StackLayout { Orientation=StackOrientation.Horizontal,Padding=new Thickness(5),Children={ SmsEntry,buttonSend } };
		}

		public void HideKeyboard() {
			SmsEntry.Unfocus();
		}
	}
}
