/*
 * Popup view model that accepts a PIN of at least four characters, sets IsPinValid and closes the
 * popup; cancelling closes it with IsPinValid left false.
 */
using System;
using PritaVia.Base;
using Rg.Plugins.Popup.Pages;

namespace PritaVia.Shared.eClipboard.Staff
{
	[XamPage(11)]
	public class PinInputVM : ViewModelBase
	{
		public bool IsPinValid = false;
    
		public string Pin { get => GetBindableProperty(() => Pin, default(string));  set => SetBindableProperty(() => Pin, value); }
		public IAsyncCommand SetPinCommand => SetCommandReentranceBlockAsync(async () => {
			// Only the length is checked, so "123" shows an error and keeps the popup open, while
			// "12345" passes.
			if(Pin==null || Pin.Length<4){
				SetError($"Pin must be four digits.");
				return;
			}
			IsPinValid = true;
			await NavigationManager.Inst.PopPopupAsync();
		});
		public IAsyncCommand CancelCommand => SetCommandReentranceBlockAsync(async () => {
			await NavigationManager.Inst.PopPopupAsync();
		});
	} 
}
