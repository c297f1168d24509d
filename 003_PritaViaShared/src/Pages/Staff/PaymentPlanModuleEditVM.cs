/*
 * Backs a staff page for editing a dynamic payment plan's terms and its attached production.
 * RefreshData is the hub: it reloads module data from IPaymentPlans and merges pending production
 * requests. It writes each entry's amount override back into that data, then recomputes principal,
 * frequency, period payment, category and treatment-planned option on a working copy of the terms.
 * The commands open the production popup, toggle locking, pick a guarantor and save. Each command
 * that changes state refreshes afterwards, and saving pops the page only when the update succeeds.
 */
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using static PritaVia.Shared.eClipboard.ViewManager;
using RenneRen;
using RenneRen.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaVia.Shared.Pages.Staff {
    public class PaymentPlanModuleEditVM : ViewModelBase {

		public DynamicPaymentPlanModuleDataX ModuleData {
			get { return GetBindableProperty(() => ModuleData, default(DynamicPaymentPlanModuleDataX)); }
			set { SetBindableProperty(() => ModuleData, value); }
		}

		public PaymentPlanX PaymentPlan {
			get { return GetBindableProperty(() => PaymentPlan, default(PaymentPlanX)); }
			set { SetBindableProperty(() => PaymentPlan, value); }
		}

        public PaymentPlanTermsX PaymentPlanTerms {
            get { return GetBindableProperty(() => PaymentPlanTerms, default(PaymentPlanTermsX)); }
            set { SetBindableProperty(() => PaymentPlanTerms, value); }
        }

        public CustomObservableCollection<PayPlanProductionEntryX> ListPayPlanProductionEntries {
            get { return GetBindableProperty(() => ListPayPlanProductionEntries, default(CustomObservableCollection<PayPlanProductionEntryX>)); }
            set { SetBindableProperty(() => ListPayPlanProductionEntries, value); }
        }

        public List<string> PlanCategories {
            get { return GetBindableProperty(() => PlanCategories, new List<string>()); }
            set { SetBindableProperty(() => PlanCategories, value); }
        }

        public int SelectedCategory {
            get { return GetBindableProperty(() => SelectedCategory, 0); }
            set { SetBindableProperty(() => SelectedCategory, value); }
        }

        public List<string> ChargeFrequencies {
            get { return GetBindableProperty(() => ChargeFrequencies, new List<string>()); }
            set { SetBindableProperty(() => ChargeFrequencies, value); }
        }

        public int SelectedFrequency {
            get { return GetBindableProperty(() => SelectedFrequency, 0); }
            set { SetBindableProperty(() => SelectedFrequency, value); }
        }

        public bool IsFullLock {
            get { return GetBindableProperty(() => IsFullLock, false); }
            set { SetBindableProperty(() => IsFullLock, value); }
        }

		public bool IsPlanNew {
			get { return GetBindableProperty(() => IsPlanNew, false); }
			set { SetBindableProperty(() => IsPlanNew, value); }
		}

		/// <summary>
		/// The setter refreshes so principal and the treatment-planned option follow the toggle at
		/// once; during first-time setup this runs a nested RefreshData, which skips setup because
		/// the terms copy already exists.
		/// </summary>
		public bool DoChargeTxPlanned {
            get { return GetBindableProperty(() => DoChargeTxPlanned, false); }
            set {
                SetBindableProperty(() => DoChargeTxPlanned, value);
                this.RefreshData();
            }
        }

        /// <summary>
        /// Shows "Locked" both for a lock requested in this session and for a plan already locked.
        /// </summary>
        public string LockText {
            get { return this.PaymentPlanTerms.IsLocking || this.PaymentPlan.IsLocked ? "Locked" : "Unlocked"; }
        }

        public PaymentPlanModuleEditVM() {
            this.RefreshData(true);
        }

        /// <summary>
        /// Hands RefreshData out as a delegate so other views can trigger a reload, with or without
        /// merging production.
        /// </summary>
        public Action<bool> RefreshAction { get { return (bool productionRefresh) => this.RefreshData(productionRefresh); } }

        public IAsyncCommand ManageProduction_Command {
            get {
                return SetCommandReentranceBlockAsync(() => ManageProduction_Command, async () => {
                    var paymentPlanManageprodVM = new PaymentPlanModuleManagerProdVM();
					
					// Awaits the popup before refreshing with production merged, so attach and
					// remove requests made there show up in the list.
					await NavigationManager.Inst.PushPopupAsync(new PaymentPlanModuleManagerProdPopup(paymentPlanManageprodVM), true);

                    this.RefreshData(true);
                });
            }
        }

        public IAsyncCommand LockPlan_Command {
            get {
                return SetCommandReentranceBlockAsync(() => LockPlan_Command, async () => {
                    // Blocks toggling on a plan that is locked and not new.
                    if(this.IsFullLock) {
                        Injection.Resolve<IToast>().ShowToastError("Cannot unlock a locked plan.", ToastLength.Short);
                        return;
					}

                    // Turning a pending lock off needs no confirmation; only turning it on asks
                    // the user.
                    var isConfirmed = this.PaymentPlanTerms.IsLocking;
                    if(!isConfirmed) {
                        isConfirmed = await DisplayAlert("Warning", "Locking a plan cannot be undone after the plan is saved.", "Okay", "Cancel");
                    }

                    if(isConfirmed) {
                        this.PaymentPlanTerms.IsLocking = !this.PaymentPlanTerms.IsLocking;
                        RaisePropertyChanged(() => PaymentPlanTerms);
                        RaisePropertyChanged(() => LockText);
                    }

                    // Runs whether or not the user confirmed.
                    this.RefreshData();
                });
            }
        }

        public IAsyncCommand SelectGuarantor_Command {
            get {
                return SetCommandReentranceBlockAsync(() => SelectGuarantor_Command, async () => {
                    // The callback receives the chosen patient and first sets the device's patient
                    // through a web call, showing an alert on each failure kind. It then pops the
                    // search page, and only a non-null selection is copied into the guarantor
                    // fields.
                    var vc = PatientSearchVC.GetPrimaryPage(async (pat) => {
                        await ConnectionManager.Inst.RunWebMethod(async () => {
                            await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(pat.PatNum);
                        },async(webEx) => {
                            await DisplayAlert("Error", "A connection error occurred while setting the device's patient. Make sure your device is connected to the Internet.", "OK");
						},async (xamEx) => {
                            await DisplayAlert("Error", xamEx.Message, "OK");
						}, async (ex) => {
                            await DisplayAlert("Error", "An unknown error occurred while setting the device's patient.", "OK");
						}, true);

                        await NavigationManager.Inst.PopAsync();

                        if(pat != null) {
                            this.PaymentPlanTerms.GuarantorNum = pat.PatNum;
                            this.PaymentPlanTerms.GuarantorName = pat.DisplayFullName;

                            RaisePropertyChanged(() => PaymentPlanTerms);
                        }
                    }, true);

                    await NavigationManager.Inst.PushAsync(vc, true);
                });
            }
        }

        public IAsyncCommand SavePayPlan_Command {
            get {
                return SetCommandReentranceBlockAsync(() => SavePayPlan_Command, async () => {
					//Save current changes into VM
					this.RefreshData();
					//Save into PaymentPlans
					Injection.Resolve<IPaymentPlans>().SetPaymentPlanTermsModuleDataX(this.PaymentPlanTerms);
					// Any of the three error handlers clears this, so the page stays open with a
					// toast when the update fails.
					bool shouldClose = true;

					await ConnectionManager.Inst.RunWebMethod(async () => {
						await Injection.Resolve<IPaymentPlans>().UpdatePaymentPlanModuleDataX();
					}, async (webEx) => {
						shouldClose = false;
						Injection.Resolve<IToast>().ShowToastError(webEx.Message, ToastLength.Long);
					}, async (xamEx) => {
						shouldClose = false;
						Injection.Resolve<IToast>().ShowToastError(xamEx.Message, ToastLength.Long);
					}, async (ex) => {
						shouldClose = false;
						Injection.Resolve<IToast>().ShowToastError(ex.Message, ToastLength.Long);
					}, true);

					if(shouldClose) {
						await NavigationManager.Inst.PopAsync();
					}
				});
            }
        }

		/// <summary>
		/// Passing true rebuilds the displayed production list from module data plus pending
		/// requests; false keeps the current list and its user-entered overrides.
		/// </summary>
		public void RefreshData(bool refreshProduction = false) {
			this.ModuleData = Injection.Resolve<IPaymentPlans>().GetPaymentPlanModuleDataX();

			// A new list, so the AddRange and RemoveAll below leave ModuleData's own list
			// unchanged.
			var productionEntries = new List<PayPlanProductionEntryX>(this.ModuleData.ListPayPlanProductionEntries);

			//Refresh list with new Production that hasn't been attached yet
			if(refreshProduction) {
				// Newly attached production is appended, then entries matching a removal request
				// by PriKeyType and PriKey are dropped.
				productionEntries.AddRange(this.ModuleData.ListAttachedProductionRequest.Select(x => x.ToProductionEntry()).ToList());

				//Remove production that was requested to be removed
				productionEntries.RemoveAll(x => this.ModuleData.ListRemovedProductionRequest.Any(y => x.PriKeyType == y.PriKeyType && x.PriKey == y.PriKey));

				// The collection is replaced only here; the constructor passes true so it exists
				// before the loop below reads it.
				this.ListPayPlanProductionEntries = new CustomObservableCollection<PayPlanProductionEntryX>(productionEntries);
			}

			//Save amount overrides based on attached production
			foreach (var productionEntry in this.ListPayPlanProductionEntries) {
				//If link is a completed procedure or created adjustment, the amount overrides are stored in ModuleData
				if(productionEntry.AccountEntryX == null) {
					// Entries with no AccountEntryX are matched to a plan link by FKey and
					// LinkType, and their override is stored on that link.
					PayPlanLinkX link = this.ModuleData.ListPayPlanLinks.FirstOrDefault(x => x.FKey == productionEntry.PriKey && x.LinkType == productionEntry.LinkType);
					link.AmountOverride = ((double)productionEntry.AmountOverride);
				} else {
					// Entries backed by an account entry are matched to the attach request by
					// PriKey and PriKeyType instead.
					AccountEntryX production = this.ModuleData.ListAttachedProductionRequest.FirstOrDefault(x => x.PriKey == productionEntry.PriKey && x.PriKeyType == productionEntry.PriKeyType);
					production.AmtOverride = ((double)productionEntry.AmountOverride);
				}
			}

			this.PaymentPlan = this.ModuleData.PaymentPlanXSelected;

			var listPayplanCategories = Injection.ResolveCache<DefCache>().GetAllForCategory(DefCat.PayPlanCategories);

			// Runs only while no terms copy exists, in practice the first refresh; later refreshes
			// keep editing the same deep copy, which reaches IPaymentPlans only on save.
			if(this.PaymentPlanTerms == null) {
				this.PaymentPlanTerms = this.ModuleData.PaymentPlanTerms.GetDeepCopy();

				// The frequency list follows enum order, and the selected index is later cast
				// straight back to the enum, so a position stands for the enum's underlying value.
				this.ChargeFrequencies = Enum.GetValues(typeof(PayPlanFrequencyX)).Cast<PayPlanFrequencyX>().Select(x => x.GetDescription()).ToList();
				this.SelectedFrequency = this.ChargeFrequencies.IndexOf(this.PaymentPlanTerms.Frequency.GetDescription());
				// "None" takes index 0, so category indexes are shifted by one: a DefNum found at
				// definition index 2 selects 3, and no match (-1) selects 0.
				this.PlanCategories.Add("None");
				this.PlanCategories.AddRange(listPayplanCategories.Select(x => x.ItemName).ToList());
				this.SelectedCategory = listPayplanCategories.FindIndex(x => x.DefNum == this.ModuleData.DefNumPlanCategory) + 1;
				this.IsFullLock = this.PaymentPlan.IsLocked && !this.PaymentPlan.IsNew;
				// Setting this triggers the nested RefreshData described on the property.
				this.DoChargeTxPlanned = this.PaymentPlanTerms.DynamicPayPlanTPOption == DynamicPayPlanTPOptionsX.TPPlusProcCompleted;
				this.PaymentPlanTerms.DateInterestStart = DateTime.Now;
			} 

			// Sums completed entries, or all entries when treatment-planned charging is on, using
			// the override unless it is zero. Example: completed 100 with override 0, completed 80
			// with override 60, and planned 200 give 160, or 360 with the toggle on.
			this.PaymentPlanTerms.PrincipalAmount = (double) this.ListPayPlanProductionEntries
				.Where(x => this.DoChargeTxPlanned || x.ProductionStatus == "Completed")
				.Sum(x => x.AmountOverride == 0 ? x.AmountOriginal : x.AmountOverride);
			this.PaymentPlanTerms.Frequency = (PayPlanFrequencyX) this.SelectedFrequency;
			// With no payment count the previous period payment is left as it was.
			if (this.PaymentPlan.NumberOfPayments > 0) {
				this.PaymentPlanTerms.PeriodPayment = Injection.Resolve<IPaymentPlans>().CalculatePeriodPayment(
					this.PaymentPlanTerms.APR,
					this.PaymentPlanTerms.Frequency,
					this.PaymentPlan.NumberOfPayments,
					this.PaymentPlanTerms.PrincipalAmount,
					this.PaymentPlanTerms.DownPayment
				);
			}

			// Maps the selected name back to a definition; "None" matches none, so
			// DefNumPlanCategory keeps its prior value.
			var index = listPayplanCategories.FindIndex(x => x.ItemName == this.PlanCategories[this.SelectedCategory]);
			if(index != -1) {
				this.ModuleData.DefNumPlanCategory = listPayplanCategories[index].DefNum;
			}

			this.IsPlanNew = this.PaymentPlan.IsNew;

			this.PaymentPlanTerms.DynamicPayPlanTPOption = this.DoChargeTxPlanned ? DynamicPayPlanTPOptionsX.TPPlusProcCompleted : DynamicPayPlanTPOptionsX.CompletedProcedures;

			// Raised by hand because the terms object was changed in place and its setter never
			// ran.
			this.RaisePropertyChanged(() => PaymentPlanTerms);
		}
    }
}
