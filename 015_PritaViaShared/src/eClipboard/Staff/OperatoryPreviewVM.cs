/*
 * Backs a preview of one operatory's schedule on a chosen date, holding the shared appointments
 * view model, the operatory currently shown and the date. Selecting a new date reloads the
 * appointments view model for that day, then finds the same operatory in its refreshed list by
 * matching operatory number against the operatory passed at construction.
 */
using System;
using System.Linq;
using PritaVia.Base;
using PritaVia.Shared.Controls;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class OperatoryPreviewVM : ViewModelBase
    {
        public AppointmentsVM AppointmentsVM
        {
            get => GetBindableProperty(() => AppointmentsVM, default(AppointmentsVM));
            set => SetBindableProperty(() => AppointmentsVM, value);
        }

        public OperatoryVM OperatoryVM
        {
            get => GetBindableProperty(() => OperatoryVM, default(OperatoryVM));
            set => SetBindableProperty(() => OperatoryVM, value);
        }

        public DateTime CurrentDate
        {
            get => GetBindableProperty(() => CurrentDate, DateTime.MinValue);
            set => SetBindableProperty(() => CurrentDate, value);
        }

        public IAsyncCommand<DateTime> OnNewDateSelection
        {
            get
            {
                // Reentrance-blocked, so a second date pick while a reload is running does not
                // start a parallel load; the loading page covers the whole reload.
                return SetCommandReentranceBlockAsync(() => OnNewDateSelection, async (DateTime date) =>
                {
                    await ShowLoadingPage("Loading...");
                    AppointmentsVM.DateCur = date;
                    await AppointmentsVM.DateChangedCommand.ExecuteAsync(
                        new DateChangedEventArgs(DateTime.MinValue, date));
                    // The reload yields new operatory objects, so the match uses the original's
                    // OperatoryNum; if that operatory is absent on the new date, OperatoryVM
                    // becomes null.
                    OperatoryVM = AppointmentsVM.ListOperatories.FirstOrDefault(x =>
                        x.Operatory.OperatoryNum == _operatoryVMOrig.Operatory.OperatoryNum);
                    await HideLoadingPage();
                });
            }
        }

        /// <summary>
        /// Set once in the constructor and kept across date changes as the lookup key.
        /// </summary>
        private OperatoryVM _operatoryVMOrig;

        public OperatoryPreviewVM(AppointmentsVM apptVm, OperatoryVM op, DateTime date)
        {
            AppointmentsVM = apptVm;
            OperatoryVM = op;
            _operatoryVMOrig = op;
            CurrentDate = date;
        }
    }
}
