/*
 * Keeps a start and end date-time as bindable view-model properties and offers an OK command that
 * only closes the current modal page.
 */
using PritaVia.Base;
using System;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class ExamSheetFilterVM : ViewModelBase
    {
        public DateTime DateTimeStart
        {
            get => GetBindableProperty(() => DateTimeStart);
            set => SetBindableProperty(() => DateTimeStart, value);
        }
        public DateTime DateTimeEnd
        {
            get => GetBindableProperty(() => DateTimeEnd);
            set => SetBindableProperty(() => DateTimeEnd, value);
        }
        public IAsyncCommand OkCommand => SetCommandReentranceBlockAsync(() => OkCommand,
            async () =>
            {
                // Closing does not change or check either date, so both stay on this view model as
                // last set.
                await NavigationManager.Inst.PopModalAsync();
            }); 
    }
}
