/*
 * Holds the state and commands behind a page of Xamarin.Forms input controls: a date picker,
 * editor, entry, option list and search bar, plus a GridRow record type. Each public property
 * forwards its get and set to the ViewModelBase helpers GetBindableProperty and
 * SetBindableProperty. Some properties pass a backing field expression, and others pass the
 * property itself along with a default value. SelectedOption and the private indexOptions field
 * share state: the setter records the chosen position, and the getter uses it to pick its default
 * from ListOptions. Commands come from the base class's command helpers, and one of them opens a
 * one-line input box through NavigationManager.
 */
using System;
using System.Collections.Generic;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Common
{
    /// <summary>
    /// Carries one grid row's data: date, name, amount, row type, payment splits, statement and
    /// payment method. All of its members are plain auto-properties with no logic.
    /// </summary>
    public class GridRow : ExtendedBindableObject
    {
        public DateTime Date { get; set; }
        public string Name { get; set; }
        public double Amt { get; set; }
        public GridRowType RowType { get; set; }
        public List<PaySplitX> ListPaySplits { get; set; }
        public StatementX RowStatement { get; set; }
        public string PayMethod { get; set; }
    }

    [XamPage(XamPageAttribute.TransitionSpeed.Fastest, false)]
    public class UiViewerVM : ViewModelBase
    {

        public UiViewerVM()
        {

        }
        #region BindableProperty

        public DateTime DatePickerDate
        {
            get
            {
                return GetBindableProperty(() => ODDatePickerDateTime);
            }
            set
            {
                SetBindableProperty(() => ODDatePickerDateTime, value);
            }
        }
        /// <summary>
        /// Set from DateTime.Now when the view model is constructed, so the picker starts at the
        /// creation moment, including the time of day.
        /// </summary>
        DateTime ODDatePickerDateTime = DateTime.Now;

        public string ODEditorText
        {
            get
            {
                return GetBindableProperty(() => ODEditorTextLocal);
            }
            set
            {
                SetBindableProperty(() => ODEditorTextLocal, value);
            }
        }
        public string ODEditorTextLocal = "Multi-Line Text";

        public string ODEntryText
        {
            get
            {
                // Unlike the other properties, this keys on ODEntryText and uses
                // ODEntryTextLocal only as the fallback value.
                return GetBindableProperty(() => ODEntryText, ODEntryTextLocal);
            }
            set
            {
                SetBindableProperty(() => ODEntryText, value);
            }
        }
        public string ODEntryTextLocal = "Text";

        #endregion

        #region commands

        /// <summary>
        /// Uses the blocking reentrance helper, while the two search bar commands use the allowing
        /// variant. Whatever the input box returns is discarded.
        /// </summary>
        public IAsyncCommand ButtonViewCommand =>
                SetCommandReentranceBlockAsync(() => ButtonViewCommand, async () =>
                {
                    await NavigationManager.Inst.ShowInputBox("This is a command", InputBoxMode.OneLine, "");
                });

        #endregion


        #region BindableProperties

        public List<string> Errors
        {
            get
            {
                return GetBindableProperty(() => errorsLocal);
            }
            set
            {
                SetBindableProperty(() => errorsLocal, value);
            }
        }
        /// <summary>
        /// Starts as an empty, non-null list.
        /// </summary>
        List<string> errorsLocal = new List<string>();

        public bool IsLoadingModule
        {
            get
            {
                return GetBindableProperty(() => isLoadingLocal);
            }
            set
            {
                SetBindableProperty(() => isLoadingLocal, value);
            }
        }
        /// <summary>
        /// Starts as true, and nothing in this class sets it to false.
        /// </summary>
        bool isLoadingLocal = true;
        
        public List<string> ListOptions
        {
            get
            {
                // A new three-item default list is allocated on every get, whether or not it is
                // used.
                return GetBindableProperty(() => ListOptions, new List<string>() { "Option 1", "Option 2", "Option 3" });
            }
            set
            {
                SetBindableProperty(() => ListOptions, value);
            }
        }

        public string SelectedOption
        {
            get
            {
                // Read once into a local so that the bounds check and the indexing below use the
                // same list instance.
                var options = ListOptions;
                return GetBindableProperty(() => SelectedOption,
                    indexOptions >= 0 && indexOptions < options.Count ? options[indexOptions] : null);
            }
            set
            {
                // FindIndex returns -1 for a value that is not in the list, including null, and
                // that makes the getter's default null. Setting "Option 3" stores 2. The index is
                // updated before the value itself is stored.
                indexOptions = ListOptions.FindIndex(x => x == value);
                SetBindableProperty(() => SelectedOption, value);
            }
        }
        /// <summary>
        /// Index into ListOptions used for the default SelectedOption, so 1 selects "Option 2" from
        /// the default list. Outside ListOptions' range, the getter falls back to null.
        /// </summary>
        private int indexOptions = 1;

        public string ODSearchBarText
        {
            get
            {
                // Keys on ODSearchBarText with SearchText as the fallback.
                return GetBindableProperty(() => ODSearchBarText, SearchText);
            }
            set
            {
                SetBindableProperty(() => ODSearchBarText, value);
            }
        }
        /// <summary>
        /// Public field passed as the default for ODSearchBarText's getter.
        /// </summary>
        public string SearchText = "Search";

        public IAsyncCommand ODSearchBarCommand =>
                SetCommandReentranceAllowAsync(() => ODSearchBarCommand, async () =>
                {

                });

        public IAsyncCommand ODSearchBarChangedCommand =>
                SetCommandReentranceAllowAsync(() => ODSearchBarChangedCommand, async () =>
                {

                });

        #endregion

    }
}
