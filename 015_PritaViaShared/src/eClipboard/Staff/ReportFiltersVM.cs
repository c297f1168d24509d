using PritaVia.Base;
using RenneRen;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;

namespace PritaVia.Shared.eClipboard.Staff
{
    /// <summary>
    /// Holds only the report parameter rows for the filters popup; it reads no values back when the
    /// popup closes.
    /// </summary>
    public class ReportFiltersVM : ViewModelBase
    {
        /// <summary>
        /// A hackier way to close the popup box in xaml which doesn't need to send in values.
        /// </summary>
        public IAsyncCommand ClosePopup => SetCommandReentranceBlockAsync(() => ClosePopup, async () => 
         {
             // Block reentrance so repeated taps cannot pop more than one popup.
             await NavigationManager.Inst.PopPopupAsync();
         });

        /// <summary>
        /// The list of SheetFields to display in the popup.
        /// </summary>
        public List<ReportParamBindable> ListSheetFieldBindables
        {
            // Defaults to null rather than an empty list, so bindings see null until the
            // constructor assigns the list.
            get => GetBindableProperty(() => ListSheetFieldBindables, (List<ReportParamBindable>)null);
            set => SetBindableProperty(() => ListSheetFieldBindables, value);
        }

        public ReportFiltersVM(List<ReportParamBindable> listSheetFieldBindables)
        {
            ListSheetFieldBindables = listSheetFieldBindables;
        }
    }
}
