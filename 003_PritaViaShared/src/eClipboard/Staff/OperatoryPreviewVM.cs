/*
 * Backs an operatory preview screen that holds the appointments view model, one selected operatory
 * and a date. Picking a new date shows a loading page, reloads the appointments for that date, and
 * selects the operatory with the same number from the reloaded list.
 */
using System;
using System.Linq;
using PritaVia.Base;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
	public class OperatoryPreviewVM : ViewModelBase {
		// OUT PROPS
		public AppointmentsVM AppointmentsVM {
			get => GetBindableProperty<AppointmentsVM>( () => AppointmentsVM, null );
			set => SetBindableProperty<AppointmentsVM>( () => AppointmentsVM, value );
		}

		public OperatoryVM OperatoryVM {
			get => GetBindableProperty<OperatoryVM>( () => OperatoryVM, null );
			set => SetBindableProperty<OperatoryVM>( () => OperatoryVM, value );
		}

		public DateTime CurrentDate {
			get => GetBindableProperty<DateTime>( () => CurrentDate, DateTime.MinValue );
			set => SetBindableProperty<DateTime>( () => CurrentDate, value );
		}

		private OperatoryVM _operatoryVMLast;

		public IAsyncCommand<DateTime> OnNewDateSelection
			=> SetCommandReentranceBlockAsync<DateTime>( () => OnNewDateSelection, async ( date ) => {
				await ShowLoadingPage( "Loading..." );
				if( OperatoryVM != null ) {
					// Only a non-null selection is kept, so an operatory missing on one date can
					// still be found again on a later date.
					_operatoryVMLast = OperatoryVM;
				}
				AppointmentsVM.DateCur = date;
				await AppointmentsVM.DateChangedCommand.ExecuteAsync( new DateChangedEventArgs( DateTime.MinValue, date ) );
				// Yields null when no reloaded operatory has the remembered number, or when none
				// was ever selected.
				OperatoryVM = AppointmentsVM.ListOperatories
					.FirstOrDefault( x => x.Operatory.OperatoryNum == _operatoryVMLast?.Operatory.OperatoryNum );
				await HideLoadingPage();
			} );

		public OperatoryPreviewVM( AppointmentsVM apptVm, OperatoryVM op, DateTime date ) {
			AppointmentsVM = apptVm;
			OperatoryVM = op;
			CurrentDate = date;
		}

    }
	
}
