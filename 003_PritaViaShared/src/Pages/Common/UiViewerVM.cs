/*
 * Holds the bindable state for a viewer page of sample controls: a date picker, editor, entry,
 * option picker and search bar, plus an error list and a loading flag. Each property goes through
 * the base class's GetBindableProperty and SetBindableProperty, naming either a separate backing
 * field or the property itself with a starting value. The button command opens a numerical input
 * box through the navigation manager.
 */
using PritaVia.Base;
using System;
using System.Collections.Generic;
using PritaVia.Shared;
using PritaVia.Shared.Pages.Common;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PritaVia.Shared.Pages.Common
{
    [XamPage(38, false, IsClinical = true)]
    public class UiViewerVM : ViewModelBase
    {
        DateTime ODDatePickerDateTime = DateTime.Now;
        public DateTime DatePickerDate
        {
            get => GetBindableProperty(() => ODDatePickerDateTime);
            set => SetBindableProperty(() => ODDatePickerDateTime, value);
        }
        public string ODEditorTextLocal = "Multi-Line Text";
        public string ODEditorText
        {
            get => GetBindableProperty(() => ODEditorTextLocal);
            set => SetBindableProperty(() => ODEditorTextLocal, value);
        }
        public string ODEntryTextLocal = "Text";
        public string ODEntryText
        {
            // Unlike the date and editor properties, this passes its own property expression and
            // uses the field only as the starting value.
            get => GetBindableProperty(() => ODEntryText, ODEntryTextLocal);
            set => SetBindableProperty(() => ODEntryText, value);
        }
        /// <summary>
        /// Built with the reentrance-blocking helper, while the search bar commands below use the
        /// reentrance-allowing one.
        /// </summary>
        public IAsyncCommand ButtonViewCommand => SetCommandReentranceBlockAsync(() => ButtonViewCommand, async () =>
        {
            await NavigationManager.Inst.ShowInputBox("This is a command", InputBoxMode.Numerical, "");
        });

        List<string> errorsLocal = new List<string>();
        public List<string> Errors
        {
            get => GetBindableProperty(() => errorsLocal);
            set => SetBindableProperty(() => errorsLocal, value);
        }

        bool isLoadingLocal = true;
        public bool IsLoadingModule
        {
            get => GetBindableProperty(() => isLoadingLocal);
            set => SetBindableProperty(() => isLoadingLocal, value);
        }

        public List<string> ListOptions
        {
            // The default list is built here, so ListOptions must be readable before
            // SelectedOption indexes into it.
            get => GetBindableProperty(() => ListOptions, new List<string> { "Option 1", "Option 2", "Option 3" });
            set => SetBindableProperty(() => ListOptions, value);
        }

        int indexOptions = 1;
        public string SelectedOption
        {
            // With the starting index 1, the default is "Option 2"; a negative index yields null.
            get => GetBindableProperty(() => SelectedOption, indexOptions >= 0 ? ListOptions[indexOptions] : null);
            // FindIndex returns -1 for a value not in ListOptions, so the getter's default would
            // then be null.
            set { indexOptions = ListOptions.FindIndex(x => x == value); SetBindableProperty(() => SelectedOption, value); }
        }


        public string SearchText = "Search";
        public string ODSearchBarText
        {
            get => GetBindableProperty(() => ODSearchBarText, SearchText);
            set => SetBindableProperty(() => ODSearchBarText, value);
        }

        public IAsyncCommand ODSearchBarCommand => SetCommandReentranceAllowAsync(() => ODSearchBarCommand, async () =>
        {

        });

        public IAsyncCommand ODSearchBarChangedCommand => SetCommandReentranceAllowAsync(() => ODSearchBarChangedCommand, async () =>
        {
        });
    }
}
