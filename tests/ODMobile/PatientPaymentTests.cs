/*
 * Drives the patient payment page on demo check-in services. Pushing the page loads the account.
 * The payment popup refuses an empty amount and takes a valid one. The manage popup deletes a card
 * only after the input box confirms with "Yes". Each popup step starts a command, pumps the main
 * loop so the popup is on top of the popup stack, works its view model, then runs the command's
 * task to its end.
 */
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.Pages.Common;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace Tests.ODMobile {
	public class PatientPaymentTests {
		[Fact]
		public void Payment_AnEmptyAmountIsRefused_ThePaymentTakenShowsWithItsSplits_AndACardDeletedInManageIsGone() {
			ODMobileApp.Start(container => {
				container.Register<ICheckinStart,CheckinStartDemo>();
				container.Register<IEServiceLogger,EServiceLoggerDemo>();
			});
			//As the check-in's sheets and the scanned payment code open it: the page for one patient, which loads the account when pushed.
			var page=new PatientPaymentPage(1);
			var vm=(PatientPaymentVM)page.BindingContext;
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(page));
			Assert.NotEmpty(vm.ListPayments);
			// Every payment row in the account grid carries at least one split.
			Assert.All(vm.ListAccountGridRows.Where(x => x.RowType==GridRowType.Payment),x => Assert.NotEmpty(x.ListPaySplits));
			Platform.DeviceServices.Toasts.Clear();
			//Take a payment: the entry popup refuses an empty amount and stays open, then takes 25.00 on the first card.
			Task taskPay=vm.PaymentCommand.ExecuteAsync();
			Platform.MainLoop.Pump();
			var pageEntry=(PatientPaymentEntryPage)PopupNavigation.Instance.PopupStack.Last();
			var vmEntry=(PatientPaymentEntryVM)pageEntry.BindingContext;
			// Four picker items are three saved cards plus "Add New Card...", which is why two
			// cards remain after one is deleted below.
			Assert.Equal(4,FindPicker(pageEntry).Items.Count);//the saved cards and "Add New Card..."
			vmEntry.InputAmount="";
			Platform.MainLoop.Run(vmEntry.OkCommand.ExecuteAsync());
			Assert.Contains("error: Please enter a valid dollar amount.",Platform.DeviceServices.Toasts);
			// The refused amount leaves the popup open, so the outer payment task is still
			// waiting.
			Assert.False(taskPay.IsCompleted);
			vmEntry.InputAmount="25.00";
			Platform.MainLoop.Run(vmEntry.OkCommand.ExecuteAsync());
			Platform.MainLoop.Run(taskPay);
			Assert.Contains("Payment submitted for processing.",Platform.DeviceServices.Toasts);
			// The refresh reloads the account, so the new 25.00 payment shows up with its splits.
			Platform.MainLoop.Run(vm.RefreshDataCommand.ExecuteAsync());
			Assert.Contains(vm.ListAccountGridRows,x => x.RowType==GridRowType.Payment && x.Amt==25 && x.ListPaySplits.Any());
			//Manage the cards: delete the first (confirmed in the input box); the payment page keeps the list without it.
			Task taskManage=vm.ManageCommand.ExecuteAsync();
			Platform.MainLoop.Pump();
			var vmManage=(PatientPaymentManageVM)PopupNavigation.Instance.PopupStack.Last().BindingContext;
			// The selected card is the one deleted, so its number is kept to check afterwards that
			// it is gone.
			long cardNumDeleted=vmManage.SelectedCard.CreditCardNum;
			Task taskDelete=vmManage.DeleteCardCommand.ExecuteAsync();
			Platform.MainLoop.Pump();
			var vmConfirm=(InputBoxVM)PopupNavigation.Instance.PopupStack.Last().BindingContext;
			vmConfirm.InputText="Yes";
			Platform.MainLoop.Run(vmConfirm.OkCommand.ExecuteAsync());
			Platform.MainLoop.Run(taskDelete);
			Platform.MainLoop.Run(vmManage.DoneCommand.ExecuteAsync());
			Platform.MainLoop.Run(taskManage);
			// Done closes the manage popup with an OK result.
			Assert.Equal(MessageBoxResult.OK,vmManage.Result);
			Assert.DoesNotContain(vm.ListCreditCardXs,x => x.CreditCardNum==cardNumDeleted);
			Assert.Equal(2,vm.ListCreditCardXs.Count);
		}

		[Fact]
		public void Manage_ACardIsKept_WhenTheConfirmationIsNotYes() {
			ODMobileApp.Start(container => {
				container.Register<ICheckinStart,CheckinStartDemo>();
				container.Register<IEServiceLogger,EServiceLoggerDemo>();
			});
			var page=new PatientPaymentPage(1);
			var vm=(PatientPaymentVM)page.BindingContext;
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(page));
			int countCards=vm.ListCreditCardXs.Count;
			Task taskManage=vm.ManageCommand.ExecuteAsync();
			Platform.MainLoop.Pump();
			var vmManage=(PatientPaymentManageVM)PopupNavigation.Instance.PopupStack.Last().BindingContext;
			Task taskDelete=vmManage.DeleteCardCommand.ExecuteAsync();
			Platform.MainLoop.Pump();
			var vmConfirm=(InputBoxVM)PopupNavigation.Instance.PopupStack.Last().BindingContext;
			// The answer is No, so the delete is refused and the card count stays as it was
			// before.
			vmConfirm.InputText="No";
			Platform.MainLoop.Run(vmConfirm.OkCommand.ExecuteAsync());
			Platform.MainLoop.Run(taskDelete);
			Platform.MainLoop.Run(vmManage.DoneCommand.ExecuteAsync());
			Platform.MainLoop.Run(taskManage);
			Assert.Equal(countCards,vm.ListCreditCardXs.Count);
		}

		/// <summary>
		/// Walks the logical tree depth first and returns the first Picker found, or null when
		/// there is none.
		/// </summary>
		private static Picker FindPicker(Element element) {
			return element as Picker??((IElementController)element).LogicalChildren.Select(FindPicker).FirstOrDefault(x => x!=null);
		}
	}
}
