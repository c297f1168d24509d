/*
 * Collects a PIN in a popup and closes the popup when the PIN is accepted or when the user
 * cancels. Only an accepted PIN sets the public flag, so the flag tells the two outcomes apart.
 */
using PritaVia.Base;
using PritaVia.Controls;
using WeldaNex.LorraRen;
using PritaVia.Shared.eClipboard.Shared;
using PritaVia.Shared.OldModels.ModelShared;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Rg.Plugins.Popup.Pages;
using System;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamPageAttribute(25,false)]
    public class PinInputVM : ViewModelBase
    {
        /// <summary>
        /// Stays false after a cancel or rejected input; only the set command turns it true.
        /// </summary>
        public bool IsPinValid = false;
        public string Pin
        {
            get { return GetBindableProperty(() => Pin); }
            set { SetBindableProperty(() => Pin, value); }
        }

        public IAsyncCommand SetPinCommand
        {
            get
            {
                return SetCommandReentranceBlockAsync(() => SetPinCommand, async () =>
                {
                    // Null, empty or shorter-than-four input sets an error and leaves the popup
                    // open.
                    if (string.IsNullOrEmpty(Pin) || Pin.Length < 4)
                    {
                        SetError("Pin must be four digits.");
                        return;
                    }
                    // Set before popping, so the flag is already true once the popup closes.
                    IsPinValid = true;

                    await NavigationManager.Inst.PopPopupAsync(null);
                });
            }
        }

        public IAsyncCommand CancelCommand
        {
            get
            {
                return SetCommandReentranceBlockAsync(() => CancelCommand, async () => {
                    await NavigationManager.Inst.PopPopupAsync(null);
                });
            }
        }
    }
}
