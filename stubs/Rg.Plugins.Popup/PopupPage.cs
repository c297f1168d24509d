// Stands in for Rg.Plugins.Popup's PopupPage (package not served here): a page shown over the current page, outside the
// navigation stack, through PopupNavigation.
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages {
	public class PopupPage : ContentPage {
		public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty = BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);
		public static readonly BindableProperty HasSystemPaddingProperty = BindableProperty.Create(nameof(HasSystemPadding), typeof(bool), typeof(PopupPage), true);

		///<summary>When true (the default), a tap on the background outside the content closes the popup.</summary>
		public bool CloseWhenBackgroundIsClicked {
			get { return (bool)GetValue(CloseWhenBackgroundIsClickedProperty); }
			set { SetValue(CloseWhenBackgroundIsClickedProperty, value); }
		}

		///<summary>When true (the default), the content keeps clear of the system bars.</summary>
		public bool HasSystemPadding {
			get { return (bool)GetValue(HasSystemPaddingProperty); }
			set { SetValue(HasSystemPaddingProperty, value); }
		}

		///<summary>The device's tap on the background: the popup is removed when OnBackgroundClicked says so.</summary>
		public async Task SendBackgroundClicked() {
			if(OnBackgroundClicked()) {
				await PopupNavigation.Instance.RemovePageAsync(this);
			}
		}

		///<summary>Returns whether the device's back button keeps the popup: by default it does not, and back closes it.</summary>
		protected override bool OnBackButtonPressed() {
			return false;
		}

		///<summary>Returns whether a tap on the background closes the popup.</summary>
		protected virtual bool OnBackgroundClicked() {
			return CloseWhenBackgroundIsClicked;
		}
	}
}
