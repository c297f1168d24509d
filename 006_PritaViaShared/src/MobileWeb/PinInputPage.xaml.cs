/*
 * Popup page that binds a PIN view model and limits its entry to four digits, focusing the entry
 * on appearing.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;
using PinInputVM = PritaVia.Shared.eClipboard.Staff.PinInputVM;

namespace PritaVia.Shared.MobileWeb
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PinInputPage : PopupPageBase
	{
		public PinInputPage(PinInputVM viewModel)
		{
			InitializeComponent();
			BindingContext = viewModel;
			PinEntry.TextChanged += PinEntry_TextChanged;
		}

		private void PinEntry_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Only the last character is checked and dropped, so a fifth digit turns "12345" into
			// "1234"; setting Text raises TextChanged again.
			if (PinEntry.Text.Length > 4
				|| (PinEntry.Text.Length > 0
					&& !Char.IsDigit(PinEntry.Text[PinEntry.Text.Length - 1])))
			{
				PinEntry.Text = PinEntry.Text.Substring(0, PinEntry.Text.Length - 1);
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			PinEntry.Focus();
		}
	}
}
