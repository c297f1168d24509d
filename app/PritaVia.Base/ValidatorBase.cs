using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>Base of the validators that a ValidationBehavior runs: the message shown when the value fails, bindable from XAML.</summary>
	public abstract class ValidatorBase : BindableObject {
		public static readonly BindableProperty ErrorMessageProperty=BindableProperty.Create(nameof(ErrorMessage),typeof(string),typeof(ValidatorBase),null);

		public string ErrorMessage {
			get { return (string)GetValue(ErrorMessageProperty); }
			set { SetValue(ErrorMessageProperty,value); }
		}

		protected ValidatorBase() {
		}

		protected ValidatorBase(string errorMessage) {
			ErrorMessage=errorMessage;
		}
	}
}
