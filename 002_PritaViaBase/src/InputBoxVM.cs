/*
 * Backs a popup dialog that collects either typed text or a drawn signature. The mode set in the
 * constructor drives the computed width, which input control is visible and how InputText is read.
 * In Signature mode, InputText is built from the bound point list rather than the stored text. The
 * OK and Cancel commands each record Result and then close the popup.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace PritaVia.Base
{
    public class InputBoxVM : ViewModelBase
    {
        /// <summary>
        /// Signature mode gets a width of 750; Text and any other mode fall back to 325.
        /// </summary>
        public int WidthRequest =>
            InputMode switch
            {
                InputBoxMode.Text => 325,
                InputBoxMode.Signature => 750,
                _ => 325,
            };
        public bool IsTextEntryVisible => InputMode == InputBoxMode.Text;
        public string CancelButtonText => InputMode switch
        {
              _                  =>  "Cancel"
             };
        public string OKButtonText => InputMode switch
        {
            _                   => "OK",
        };

        public bool IsSignatureVisible => InputMode == InputBoxMode.Signature;
        public InputBoxMode InputMode { get => GetBindableProperty<InputBoxMode>(() => InputMode); set => SetBindableProperty(() => InputMode, value); }
        public string DisplayText { get => GetBindableProperty<string>(() => DisplayText); set => SetBindableProperty(() => DisplayText, value); }
        /// <summary>
        /// In Signature mode the getter ignores any stored text and serializes PointsBindable, so a
        /// value set here only shows through in Text mode.
        /// </summary>
        public string InputText { 
            get {
                switch (InputMode)
                {
                    case InputBoxMode.Signature:
                        return SignatureHelper.PointsToString(PointsBindable);
                }
                return GetBindableProperty<string>(() => InputText);
                            
            }  
            set => SetBindableProperty(() => InputText, value); }
        public IEnumerable<Point> PointsBindable { get => GetBindableProperty<IEnumerable<Point>>(() => PointsBindable); set => SetBindableProperty(() => PointsBindable, value); }

        /// <summary>
        /// Defaults to Cancel, so a popup dismissed without either command still reads as
        /// cancelled.
        /// </summary>
        public MessageBoxResult Result = MessageBoxResult.Cancel;

        public InputBoxVM(string displayText, InputBoxMode mode = InputBoxMode.Text, string defaultText = "")
        {
            DisplayText = displayText;
            InputMode = mode;

            // A default is applied only in Text mode, and an empty default leaves InputText unset.
            if (mode == InputBoxMode.Text && !defaultText.IsNullOrEmpty())
            {
                InputText = defaultText;
            }
        }
        public IAsyncCommand OkCommand => SetCommandReentranceBlockAsync(() => OkCommand, async () =>
            {
                // Result is set before the popup is popped, so it already holds the choice once
                // the popup closes.
                Result = MessageBoxResult.Ok;
                await NavigationManager.Inst.PopPopupAsync();

        });

        public IAsyncCommand CancelCommand => SetCommandReentranceBlockAsync(() => CancelCommand, async () =>
        {
            Result = MessageBoxResult.Cancel;
            await NavigationManager.Inst.PopPopupAsync();

        });
    }
}
