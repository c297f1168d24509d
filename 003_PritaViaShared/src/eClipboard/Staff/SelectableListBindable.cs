/*
 * Turns a selectable report parameter into a list of option bindables plus a comma-joined summary
 * string for the picker. The constructor builds the options, passing itself to each, and computes
 * the summary once; the selection-changed command recomputes it.
 */
using System.Collections.Generic;
using System.Linq;
using PritaVia.Base;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class SelectableListBindable : ReportParamBindable
    {
        public List<ReportParamOptionBindable> ListOptions { get; set; } = new List<ReportParamOptionBindable>();
        /// <summary>
        /// The command ignores the list it is passed and rebuilds the summary from the options' own
        /// IsSelected flags.
        /// </summary>
        public IAsyncCommand<List<ReportParamOptionBindable>> MultiSelectionChanged => SetCommandReentranceBlockAsync(() => MultiSelectionChanged, async (List<ReportParamOptionBindable> list) =>
        {
            UpdatePickerSelections();
        });

        public IAsyncCommand OnClearCommand => SetCommandReentranceBlockAsync(() => OnClearCommand, async () =>
        {
            ListOptions.ForEach(x => x.IsSelected = false);
        });

        public string PickerSelections
        {
            get => GetBindableProperty(() => PickerSelections, (string) null);
            set => SetBindableProperty(() => PickerSelections, value);
        }

        public bool IsClearButtonVisible
        {
            get => GetBindableProperty(()=>IsClearButtonVisible, false);
            set => SetBindableProperty(()=>IsClearButtonVisible, value);
        }
        
        public SelectableListBindable(SelectableReportParam paramMultiSelect) : base(paramMultiSelect)
        {
            IsClearButtonVisible = !paramMultiSelect.IsSingleSelection;
            paramMultiSelect.ListAllOptions.ForEach(x => ListOptions.Add(new ReportParamOptionBindable(this, x)));
            UpdatePickerSelections();
        }

        private void UpdatePickerSelections()
        {
            // A selected option with key 0 labelled 'All' makes the summary just 'All', whatever
            // else is selected; otherwise selected labels are joined in list order, for example
            // 'A,B', or an empty string when nothing is selected.
            if (ListOptions.Any(x=>x.IsSelected && x.ParamOption.Key == 0 && x.UiLabel == "All"))
            {
                PickerSelections = "All";
                return;
            }

            PickerSelections = string.Join(",", ListOptions.Where(x => x.IsSelected).Select(x => x.UiLabel));
        }
    }
}
