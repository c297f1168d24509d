/*
 * View model for the clinical home screen. When the page appears it loads the signed-in user, and
 * if that user is linked to a provider it fills today's appointments and turns the dashboard data
 * into three radial goal graphs (daily, weekly, monthly). PatientCur and PatientCurImage hold the
 * selected patient; most commands read them after passing ValidateClinical and then push a
 * clinical page. Each command is created through SetCommandReentranceBlockAsync. Web calls go
 * through ConnectionManager.RunWebMethod with separate handlers for web, Xamarin and other
 * exceptions.
 */
using PritaVia.Base;
using PritaVia.Shared.Controls;
using PritaVia.Shared.Controls.Graphs;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Common;
using PritaVia.Shared.Pages.Staff;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Common
{
	[XamPage(11, false, IsClinical = true)]
	public class ClinicianHomeVM : ViewModelBase
	{
		/// <summary>
		/// The attribute names ProviderName, which has no setter and is computed from this
		/// property.
		/// </summary>
		[ODBindableProperty(new string[] { nameof(ProviderName) })]
		public UserOdX	UserOdCur			{ get => GetBindableProperty(()=>UserOdCur,default);			set => SetBindableProperty(()=>UserOdCur, value);}
		public string ProviderName
		{
			get
			{
				// A null user gives ProvNum 0, and the first cached provider with that ProvNum
				// supplies the name. If there is no match or the display name is empty, the user
				// name is used instead, and an empty string when there is no user.
				string displayName = Injection.ResolveCache<ProviderCache>().GetWhere(x => x.ProvNum == (UserOdCur?.ProvNum ?? 0)).FirstOrDefault()?.DisplayName ?? "";
				if(!string.IsNullOrEmpty(displayName)) { return displayName; }
				return UserOdCur?.UserName ?? "";
			}
		}

		public List<TimeSlotBindable> ListProviderAppts { get => GetBindableProperty(() => ListProviderAppts, default(List<TimeSlotBindable>)); set => SetBindableProperty(() => ListProviderAppts, value); }
		public bool			ShowAppointments		{ get => GetBindableProperty(()=>ShowAppointments, false);		set => SetBindableProperty(()=>ShowAppointments, value);}
		public bool			ShowProviderDashboard	{ get => GetBindableProperty(()=>ShowProviderDashboard, false);	set => SetBindableProperty(()=>ShowProviderDashboard, value);}
		public bool			IsListRefreshing		{ get => GetBindableProperty(()=>IsListRefreshing, false);		set => SetBindableProperty(()=>IsListRefreshing, value);}

		public PatientX		PatientCur				{ get => GetBindableProperty(()=>PatientCur, default);			set => SetBindableProperty(()=>PatientCur, value);}
		public ImageSource	PatientCurImage			{ get => GetBindableProperty(()=>PatientCurImage, default);		set => SetBindableProperty(()=>PatientCurImage, value);}

		public List<RadialGraphDataObject>	ListRadialGraphData		{ get => GetBindableProperty(()=>ListRadialGraphData, new List<RadialGraphDataObject>());		set => SetBindableProperty(()=>ListRadialGraphData, value);}

		/// <summary>
		/// Every assignment stores the value and then rebuilds the graph list, so the appearing
		/// handler and RefreshDashboardDataCommand both refresh the graphs just by setting this.
		/// </summary>
		public ProviderDashboardDataX ProviderDashboardData
		{
			get => GetBindableProperty(()=>ProviderDashboardData, default);
			set
			{
				SetBindableProperty(()=>ProviderDashboardData, value);
				SetGraphValues(value);
			}
		}

		/// <summary>
		/// Builds three radial graph entries from one dashboard snapshot, each comparing gross
		/// production against HourlyGoal times the hours in that period.
		/// </summary>
		private void SetGraphValues(ProviderDashboardDataX data)
		{
			// On null data or a zero hourly goal, ListRadialGraphData and DateLastRefreshed keep
			// their previous values. A zero goal would make every denominator zero.
			if(data == null) { return; }

			if(data.HourlyGoal == 0) { return; }

			DateLastRefreshed = data.DateTimeLastUpdated;

			List<RadialGraphDataObject> lstRadialObjects = new List<RadialGraphDataObject>();

			RadialGraphDataObject radialData = new RadialGraphDataObject();
			radialData.Heading = "Daily Goal";
			radialData.StringFormatCharacter = "c";
			radialData.Numerator = (float)data.DailyGrossProduction;
			radialData.Denominator = (float)data.HourlyGoal * (float)data.HoursToday;
			// The division runs before the cast to float. Example: production 1500, hourly goal
			// 200 and 5 hours today give a denominator of 1000 and 150 percent. Zero hours gives 0
			// percent instead of dividing.
			radialData.PercentComplete = data.HoursToday == 0 ? 0 : (float)(data.DailyGrossProduction/(data.HourlyGoal*data.HoursToday))*100;
			lstRadialObjects.Add(radialData);

			radialData = new RadialGraphDataObject();
			radialData.Heading = "Weekly Goal";
			radialData.StringFormatCharacter = "c";
			radialData.Numerator = (float)data.WeeklyGrossProduction;
			radialData.Denominator = (float)data.HourlyGoal * (float)data.HoursThisWeek;
			radialData.PercentComplete = (float)data.HoursThisWeek == 0 ? 0 : (float)(data.WeeklyGrossProduction/(data.HourlyGoal*data.HoursThisWeek))*100;
			lstRadialObjects.Add(radialData);

			radialData = new RadialGraphDataObject();
			// The heading uses the device's current month name, formatted by "MMMM" in the current
			// culture (for example "March Goal"), not the month of DateTimeLastUpdated.
			radialData.Heading = DateTime.Today.ToString("MMMM") + " Goal";
			radialData.StringFormatCharacter = "c";
			radialData.Numerator = (float)data.MonthlyGrossProduction;
			radialData.Denominator = (float)data.HourlyGoal * (float)data.HoursThisMonth;
			radialData.PercentComplete = data.HoursThisMonth == 0 ? 0 : (float)(data.MonthlyGrossProduction/(data.HourlyGoal*data.HoursThisMonth))*100;
			lstRadialObjects.Add(radialData);

			// Assigns a new list rather than changing the existing one, so the property setter
			// receives a new instance.
			ListRadialGraphData = new List<RadialGraphDataObject>(lstRadialObjects);

			DateLastRefreshed = data.DateTimeLastUpdated;
		}

		/// <summary>
		/// Besides SetBindableProperty, the setter raises PropertyChanged by name.
		/// </summary>
		public float DailyPercentToGoal { get => GetBindableProperty(()=>DailyPercentToGoal, 00); set{SetBindableProperty(()=>DailyPercentToGoal, value);RaisePropertyChanged("DailyPercentToGoal");}}

		public DateTime	DateLastRefreshed			{ get => GetBindableProperty(()=>DateLastRefreshed, DateTime.MinValue);		set => SetBindableProperty(()=>DateLastRefreshed, value);}

		/// <summary>
		/// Used by DeselectPatient_Command to build a fresh home page with no patient.
		/// </summary>
		public ClinicianHomeVM()
		{

		}

		/// <summary>
		/// The image comes from IPatientInfo's current patient, since GetImageforCurrentPat takes
		/// no argument, not from the patient passed in.
		/// </summary>
		public ClinicianHomeVM(PatientX patient)
		{
			PatientCur = patient;
			PatientCurImage = Injection.Resolve<IPatientInfo>().GetImageforCurrentPat();
		}

		public override async Task OnAppearingExt()
		{
			// If the loaded user already matches the cached current user number, re-appearing
			// skips the reload of the user, appointments and dashboard. A different user number
			// forces a full reload.
			if(UserOdCur != null && UserOdCur.UserNum == PreferenceXamCache.Inst.CurUserNum) { return; }

			await this.ShowLoadingPage("Loading...");
			try
			{
				UserOdCur = await Injection.Resolve<IUserOD>().GetUserSecure();
			}
			catch(Exception)
			{
				await this.HideLoadingPage();
				await Injection.Resolve<IUserOD>().Logout();
				PreferenceXamCache.Inst.RefreshAppSensitivePrefs(PreferenceXamCache.Inst.ClinicNum);
				Injection.Resolve<IToast>().ShowToastError("Validation failed.", ToastLength.Long);
				NavigationManager.Inst.GoToHomePage(false);
				return;
			}

			// A ProvNum above zero means the user is linked to a provider. Otherwise both sections
			// are hidden, but earlier appointment and graph data is not cleared.
			if(UserOdCur.ProvNum > 0)
			{
				await FillAppointmentList();
				// Passes false here, while RefreshDashboardDataCommand passes true.
				ProviderDashboardData = await Injection.Resolve<IUserOD>().GetInstProviderDashboardData(false);
				ShowAppointments = true;
				ShowProviderDashboard = true;
			}
			else
			{
				ShowAppointments = false;
				ShowProviderDashboard = false;
			}

			await this.HideLoadingPage();
			Injection.Resolve<IPaymentPlans>().ClearPaymentPlanModuleDataX();
		}

		/// <summary>
		/// Loads today's appointments for the user's provider. On any exception the list stays
		/// empty, so ListProviderAppts becomes empty and the error is only submitted in the
		/// background, with no alert. Requires UserOdCur to be set.
		/// </summary>
		private async Task FillAppointmentList()
		{
			IsListRefreshing = true;
			List<AppointmentX> appointmentXes = new List<AppointmentX>();
			await ConnectionManager.Inst.RunWebMethod(
				async () => { appointmentXes = await Injection.Resolve<IAppointments>().GetTodaysApptsForProvider(UserOdCur.ProvNum); },
				async webEx =>
				{
					PritaVia.Base.TaskEx.FireAndForget(()=>new Task(()=>ODException.SubmitUnhandledException?.Invoke(webEx, false)));
				},
				async xamEx =>
				{
					PritaVia.Base.TaskEx.FireAndForget(()=>new Task(()=>ODException.SubmitUnhandledException?.Invoke(xamEx, false)));
				},
				async ex =>
				{
					PritaVia.Base.TaskEx.FireAndForget(()=>new Task(()=>ODException.SubmitUnhandledException?.Invoke(ex, false)));
				}, true);

			// Each appointment becomes an AppointmentTimeSlot, with colors built from the
			// provider's and the confirmation definition's ARGB integers.
			ListProviderAppts = appointmentXes.Select(x => (TimeSlotBindable)new AppointmentTimeSlot()
			{ 
				ApptCur = x,
				ApptColor = System.Drawing.Color.FromArgb(x.Provider.ProvColor),
				ConfirmedColor = System.Drawing.Color.FromArgb(x.ConfirmedDef.ItemColor),
				ListDisplayItems = x.ListApptViewDisplayItems
			}).ToList();
			IsListRefreshing = false;
		}

		/// <summary>
		/// Returns false when the patient cannot be found or when SetSelectedPatient reports false.
		/// It does not update PatientCur or its image.
		/// </summary>
		public async Task<bool> AutoSelectPatient(long patNum)
		{
			
			var pat = await Injection.Resolve<IPatientInfo>().GetPatient(patNum);
			if(pat == null) { return false; }

			var topPage = NavigationManager.Inst.GetTopPage();
			if(await Injection.Resolve<IPatientInfo>().SetSelectedPatient(pat, topPage) == false) { return false; }
			
			return true;
		}

		/// <summary>
		/// Every clinical button first requires ValidateClinical with OnConfirm to succeed. Here
		/// the page also gets the current user number from PreferenceXamCache.
		/// </summary>
		public IAsyncCommand PerioButton_Command { get => SetCommandReentranceBlockAsync(() => PerioButton_Command, async () =>
			{
				if(await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.OnConfirm) == false) { return; }

				await NavigationManager.Inst.PushAsync(new PerioExamListPage(PatientCur, PreferenceXamCache.Inst.CurUserNum));
			});}

		public IAsyncCommand ExamSheetsButton_Command { get => SetCommandReentranceBlockAsync(() => ExamSheetsButton_Command, async () =>
			{
				if(await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.OnConfirm) == false) { return; }

				ExamSheetListVM vm = null;
				// The callback captures the variable vm, which GetPrimaryPage fills through out,
				// so the selected sheet is handled with that page's view model.
				await NavigationManager.Inst.PushAsync(ViewManager.ExamSheetVC.GetPrimaryPage(out vm, async (sheet)=> await ViewManager.OnExamSheetSelected(sheet, vm)));
			});}

		public IAsyncCommand MedicalInfoButton_Command { get => SetCommandReentranceBlockAsync(() => MedicalInfoButton_Command, async () =>
			{
				if(await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.OnConfirm) == false) { return; }

				await this.ShowLoadingPage("Loading...");
				// Errors only show an alert. The medical info page is still pushed afterwards, and
				// the loader is hidden only after the push.
				await ConnectionManager.Inst.RunWebMethod(
					async () => { await Injection.Resolve<IMedicalInfo>().RefreshModuleData(PatientCur.PatNum, UserOdCur.UserNum, true, true); },
					async webEx =>
					{
						await this.DisplayAlert("Error", "A connection error occurred while retrieving the patient's medical info. Make sure your device is connected to the Internet.", "OK");
					},
					async xamEx =>
					{
						await this.DisplayAlert("Error", xamEx.Message, "OK");
					},
					async ex =>
					{
						await this.DisplayAlert("Error", "An unknown error occurred while retrieving the patient's medical info.", "OK");
					}, true);
				await NavigationManager.Inst.PushAsync(new MedicalInfoPage());
				await this.HideLoadingPage();
			});}

		public IAsyncCommand DeselectPatient_Command { get => SetCommandReentranceBlockAsync(() => DeselectPatient_Command, async () =>
			{
				// Asks through the top view model. If confirmed, it deselects on the top page,
				// clears the patient fields and replaces the detail page with a new patient-free
				// home page.
				if(await NavigationManager.Inst.GetTopViewModel().DisplayOkCancel("Attention", "The patient will be unselected and you will be sent to the homescreen. All unsaved data will be lost.\nWould you like to continue?")==false) { return; }
				await Injection.Resolve<IPatientInfo>().DeselectPatient(NavigationManager.Inst.GetTopPage());
				PatientCur = null;
				PatientCurImage = null;
				NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(new ClinicianHomeVM()));
			});}

		public IAsyncCommand PaymentPlanButton_Command { get => SetCommandReentranceBlockAsync(() => PaymentPlanButton_Command, async () =>
			{
				if(await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.OnConfirm) == false) { return; }

				await this.ShowLoadingPage("Loading payment plans...");
				DynamicPaymentPlanModuleDataX moduleData = null;

				await ConnectionManager.Inst.RunWebMethod(async () =>
				{
					moduleData = await Injection.Resolve<IPaymentPlans>().RefreshPaymentPlanModuleDataX(0);
				}, async webEx =>
				{
					await this.DisplayAlert("Error", "A connection error occurred while getting payment plans. Make sure your device is connected to the Internet.", "OK");
				},
				async xamEx =>
				{
					await this.DisplayAlert("Error", xamEx.Message, "OK");
				},
				async ex =>
				{
					await this.DisplayAlert("Error", "An unknown error occurred while getting the patients payment plans.", "OK");
				}, true);

				// moduleData stays null when the web call failed, so the loader is hidden and
				// nothing is pushed.
				if(moduleData == null)
				{
					await this.HideLoadingPage();
					return;
				}

				// Set before GetPrimaryPage so the page is built with a
				// PaymentPlanModuleSummaryVM. The override remains assigned on the controller
				// afterwards.
				ViewManager.PaymentPlanClinicalVC.CreateVM2Override = () => { return new PaymentPlanModuleSummaryVM(); };
				PaymentPlanModuleListVM vm = null;
				var page = ViewManager.PaymentPlanClinicalVC.GetPrimaryPage(out vm, null, false);
				PaymentPlanModuleListVM.PassModuleDataToViewModel(vm, PatientCur.PatNum, moduleData);

				await this.HideLoadingPage();
				await NavigationManager.Inst.PushAsync(page);
			});}

		public IAsyncCommand PatientImagesButton_Command { get => SetCommandReentranceBlockAsync(() => PatientImagesButton_Command, async () =>
			{
				if(await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.OnConfirm) == false) { return; }

				FileListVM vm = null;
				var page = ViewManager.FileViewerVC.GetPrimaryPage(out vm, async (docX)=> { await ViewManager.GetSelectedDocument(docX, this); }, false);

				// PatNum is set on the list view model after the page is created and before it is
				// pushed.
				vm.PatNum = PatientCur.PatNum;

				await NavigationManager.Inst.PushAsync(page);
			});}
		public IAsyncCommand TreatPlanModule_Command { get => SetCommandReentranceBlockAsync(() => TreatPlanModule_Command, async () =>
			{
				if (await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.OnConfirm) == false) { return; }
				
				//get summary data from web server
				TreatmentPlanModuleDataX data = await Injection.Resolve<ITreatmentPlan>().GetModuleData(PatientCur.PatNum, null);

				ViewManager.TreatmentPlanClinicalVC.CreateVM2Override = () => { return new TreatPlanModuleSummaryVM(); };
				TreatmentPlanListVM vm = null;
				var page = ViewManager.TreatmentPlanClinicalVC.GetPrimaryPage(out vm, null, false);

				// The loader is shown on the new page's view model, not on this one, and is hidden
				// after the push.
				await vm.ShowLoadingPage("Loading treatment plan...");
				TreatmentPlanListVM.PassModuleDataToViewModel(vm, PatientCur.PatNum, data);
				await NavigationManager.Inst.PushAsync(page);
				await vm.HideLoadingPage();
			});}

		/// <summary>
		/// Reuses FillAppointmentList, which sets IsListRefreshing true while loading and false
		/// when done.
		/// </summary>
		public IAsyncCommand RefreshApptListCommand { get => SetCommandReentranceBlockAsync(() => RefreshApptListCommand, async () =>
			{
				await FillAppointmentList();
			});}

		/// <summary>
		/// Passes true, and the setter rebuilds the goal graphs from the result.
		/// </summary>
		public IAsyncCommand RefreshDashboardDataCommand { get => SetCommandReentranceBlockAsync(() => RefreshDashboardDataCommand, async () =>
			{
				ProviderDashboardData = await Injection.Resolve<IUserOD>().GetInstProviderDashboardData(true);
			});}

		public IAsyncCommand OpenReportsCommand
		{
			get => SetCommandReentranceBlockAsync(
				() => OpenReportsCommand,
				async () =>
				{
					await this.ShowLoadingPage("Loading reports...");
					var vcPage = ViewManager.ReportsVC.GetPrimaryPage();
					await NavigationManager.Inst.PushAsync(vcPage);
					await this.HideLoadingPage();
				});
		}

		public IAsyncCommand OpenAppointmentsCommand
		{
			get => SetCommandReentranceBlockAsync(
				() => OpenAppointmentsCommand,
				async () =>
				{
					await this.ShowLoadingPage("Loading appointments...");
					var page = new AppointmentsPageEClipboard();
					page.IsClinical = true;
					await NavigationManager.Inst.PushAsync(page);
					await this.HideLoadingPage();
				});
		}
		public IAsyncCommand OpenErxCommand
		{
			get => SetCommandReentranceBlockAsync(
				() => OpenErxCommand,
				async () =>
				{
					await this.ShowLoadingPage("Loading...");
					// Stays 0 for users who are not employees. Employees must pick one of the
					// providers marked IsErxClinician.
					long provNum = 0;

					//Show list of providers if employee
					if (Injection.ResolveCache<MobileCacheX>().IsCurUserEmployee)
					{
						var listProviders = Injection.ResolveCache<ProviderCache>().GetAllProviders(false).Where(x => x.IsErxClinician).ToList();
						// Each early exit, whether from an empty provider list or a cancelled
						// selection, hides the loader itself before returning.
						if (listProviders.IsNullOrEmpty())
						{
							Injection.Resolve<IToast>().ShowToastWarning("No Erx providers found...", ToastLength.Long);
							await this.HideLoadingPage();
							return;
						}
						var provider = await ViewManager.GetProviderSelection(listProviders);
						if(provider == null) 
						{
							await this.HideLoadingPage();
							return; 
						}
						provNum = provider.ProvNum;
					}

					await NavigationManager.Inst.PushAsync(new ErxViewPage(null, provNum, null));
					await this.HideLoadingPage();
				});
		}

		public IAsyncCommand<TimeSlotBindable> ItemSelectedCommand
		{
			get => SetCommandReentranceBlockAsync(
				() => ItemSelectedCommand,
				async (TimeSlotBindable item) =>
				{
					var res = await this.DisplayActionSheet("Do you want to select this patient?", new List<bool>() { true, false }, val => val ? "Yes" : "No");
					// Stops on "No" or when the sheet is cancelled.
					if(res.Tag == false || res.IsCancelled) { return; }

					await this.ShowLoadingPage("Loading patient...");
					// Failures only show an alert. The patient is still fetched and selected
					// afterwards.
					await ConnectionManager.Inst.RunWebMethod(async () =>
					{
						await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(item.ApptCur.PatNum);
					},
					async webEx =>
					{
						await this.DisplayAlert("Error", "A connection error occurred while setting the device's patient. Make sure your device is connected to the Internet.", "OK");
					}, 
					async xamEx =>
					{
						await this.DisplayAlert("Error", xamEx.Message, "OK");
					},
					async ex =>
					{
						await this.DisplayAlert("Error", "An unknown error occurred while setting the device's patient.", "OK");
					}, true);

					var topPage = NavigationManager.Inst.GetTopPage();
					var pat = await Injection.Resolve<IPatientInfo>().GetPatient(item.ApptCur.PatNum);
					await Injection.Resolve<IPatientInfo>().SetSelectedPatient(pat, topPage);

					// The patient fetched by number replaces PatientCur, and the image is reread
					// from the newly selected current patient.
					PatientCur = pat;
					PatientCurImage = Injection.Resolve<IPatientInfo>().GetImageforCurrentPat();

					await this.HideLoadingPage();
				});
		}

		//Opens patient search overlay
		public IAsyncCommand OpenPatientSelectCommand
		{
			get => SetCommandReentranceBlockAsync(
				() => OpenPatientSelectCommand,
				async () =>
				{
					// The callback sets the device patient, pops the search page, and then selects
					// the patient on whatever page is now on top.
					await NavigationManager.Inst.PushAsync(ViewManager.PatientSearchVC.GetPrimaryPage(async pat => 
					{
						await ConnectionManager.Inst.RunWebMethod(async () =>
						{
							await Injection.Resolve<ICheckinStart>().SetPatientFromDevice(pat.PatNum);
						},
						async webEx =>
						{
							await this.DisplayAlert("Error", "A connection error occurred while setting the device's patient. Make sure your device is connected to the Internet.", "OK");
						},
						async xamEx =>
						{
							await this.DisplayAlert("Error", xamEx.Message, "OK");
						},
						async ex =>
						{
							await this.DisplayAlert("Error", "An unknown error occurred while setting the device's patient.", "OK");
						}, true);

						await NavigationManager.Inst.PopAsync();
						var topPage = NavigationManager.Inst.GetTopPage();
						await Injection.Resolve<IPatientInfo>().SetSelectedPatient(pat, topPage);

						PatientCur = pat;
						PatientCurImage = Injection.Resolve<IPatientInfo>().GetImageforCurrentPat();
					}, true), true);
				});
		}

		

		//Opens settings overlay
		public IAsyncCommand OpenSettingsCommand
		{
			get => SetCommandReentranceBlockAsync(
				() => OpenSettingsCommand,
				async () =>
				{
					// Offers only clinics listed in ListAvailableClinicNums, excluding ClinicNum
					// 0. FindIndex gives -1 when the preferred clinic is not among them.
					var listClinicsToSelect = Injection.ResolveCache<ClinicCache>().GetWhere(x => Injection.ResolveCache<MobileCacheX>().ListAvailableClinicNums.Contains(x.ClinicNum) && x.ClinicNum != 0);
					var selectedClinicIndex = listClinicsToSelect.FindIndex(x => x.ClinicNum == PreferenceXamCache.Inst.ClinicNum);
					await NavigationManager.Inst.PushAsync(new ClinicianSettings(listClinicsToSelect, selectedClinicIndex) { IsClinical = true }, false);
				});
		}

		//Shows logout confirmation overlay
		public IAsyncCommand LogoutClinicalCommand
		{
			get => SetCommandReentranceBlockAsync(
				() => LogoutClinicalCommand,
				async () =>
				{
					// Once confirmed, the patient is deselected with a null page, the user is
					// logged out, and LogoutEvents.Logout finishes the return to check-in.
					if (await NavigationManager.Inst.GetTopViewModel().DisplayOkCancel("Attention", "Any progress on the current screen will be lost and you will be returned to the Checkin screen.\nWould you like to continue?") == false) { return; }
					await Injection.Resolve<IPatientInfo>().DeselectPatient(null);
					await Injection.Resolve<IUserOD>().Logout();
					await LogoutEvents.Logout(this, false, "");
				});
		}

		public IAsyncCommand EnlargePatientImage_Command { get => SetCommandReentranceBlockAsync(() => EnlargePatientImage_Command, async () =>
			{
				// Shows PatientCurImage in a popup. After deselection that image is null.
				var page = new ODImagePopupPage(new ODImagePopupVM(), PatientCurImage);
				await NavigationManager.Inst.PushPopupAsync(page, true);
			});}
	}
}
