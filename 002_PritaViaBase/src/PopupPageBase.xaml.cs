/*
 * Hosts a popup page with a bindable body view and links its view model to the page's dialogs and
 * validation. Whenever the binding context becomes a ViewModelBase, the handler gives it the
 * XAML-declared validation group and callbacks that show action sheets and alerts on this page.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PopupPageBase : PopupPage
	{
		public static BindableProperty BodyProperty =
			BindableProperty.Create("Body", typeof(ContentView), typeof(PopupPageBase));

		public ValidationGroupBehavior PageGroupValidator { get; set; }
		public Xamarin.Forms.ContentView Body
		{
			get { return (Xamarin.Forms.ContentView)GetValue(BodyProperty); }
			set { SetValue(BodyProperty, value); }
		}
		public PopupPageBase()
		{
			InitializeComponent();
			// Must follow InitializeComponent, which creates groupValidation from the XAML.
			PageGroupValidator = groupValidation;
			this.BindingContextChanged += PopupPageBase_BindingContextChanged;
		}

		private void PopupPageBase_BindingContextChanged(object sender, EventArgs e)
		{
			var contextBase = this.BindingContext as ViewModelBase;
			// Other context types are ignored and get no page callbacks.
			if (contextBase != null)
			{
				contextBase.SetGroupValidator(groupValidation);
				contextBase.SetDisplayActionSheetAction(async (title, cancel, destruction, extraButtons) =>
				{
					return await DisplayActionSheet(title, cancel, destruction, extraButtons);
				});
				contextBase.SetDisplayAlertFunc(async (title, message, cancel) =>
				{
					await DisplayAlert(title, message, cancel);
				});
				contextBase.SetDisplayAlertAcceptFunc(async (title, message, accept, cancel) =>
				{
					return await DisplayAlert(title, message, accept, cancel);
				});
			}
		}


	}
}
