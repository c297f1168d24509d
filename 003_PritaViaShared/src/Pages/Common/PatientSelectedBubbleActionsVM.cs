/*
 * View model for a patient's popup flyout: it holds the chosen patient, a name line, a photo and
 * the list of action pills the flyout shows. The constructor sets the patient and photo, then
 * builds the action list, leaving out actions tied to the page the flyout was opened from. Each
 * action runs through a reentrance-blocked async command. Most actions first pass clinical
 * validation, let a MedicalInfoPage on top run its popped handler, and reset the detail page to
 * the clinician home for this patient. They then push their own page on top of that home page.
 */
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Staff;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Common
{
	using ViewManager = PritaVia.Shared.eClipboard.ViewManager;
	[XamPage(42, false, IsClinical = true)]
	public partial class PatientSelectedBubbleActionsVM : ViewModelBase
	{
		public class ActionItem
		{
			/// <summary>
			/// <br>Display text, for the button's face</br>
			/// <br>Also will default the button to being visible</br>
			/// </summary>
			public string ActionText { get; set; }
			/// <summary>
			/// <br>The command to run when action is pressed</br>
			/// </summary>
			public IAsyncCommand ActionCommand { get; set; }
			/// <summary>
			/// <br>The icon shown on the action pill</br>
			/// </summary>
			public SvgImageSource ActionIcon { get; set; }
			/// <summary>
			/// <br>Leave this null to denote a null-check by the caller. Button will show if the command is not null.</br>
			/// <br>If not null, the code will filter this array for objects that are equal to the top page.</br>
			/// <br>ie: Payment Plan needs to be a different function than PaymentPlanList because it can be two different MAD Pages</br>
			/// </summary>
			public MADPageX[] MadPageToFilterOn;

			public ActionItem(string actionText, IAsyncCommand actionCommand, SvgImageSource actionIcon, params MADPageX[] madPageToFilterOn)
			{
				ActionText = actionText;
				ActionCommand = actionCommand;
				ActionIcon = actionIcon;
				// With no pages given, params yields an empty array, so BuildActionItems keeps the
				// item on every page.
				MadPageToFilterOn = madPageToFilterOn;
			}
		}

		public PatientX PatientCur
		{
			get { return GetBindableProperty<PatientX>(() => PatientCur, null); }
			set
			{
				SetBindableProperty<PatientX>(() => PatientCur, value);
				// Builds first name, a space, last name and a period, so FName "Ann" and LName
				// "Lee" give "Ann Lee."; a null patient gives an empty string.
				this.PatientInitials = value == null ? "" : value.FName + " " + value.LName + ".";
			}
		}

		public string PatientInitials
		{
			get { return GetBindableProperty<string>(() => PatientInitials, ""); }
			set { SetBindableProperty<string>(() => PatientInitials, value); }
		}

		public List<ActionItem> ActionItems
		{
			// The empty-list default stands until the constructor assigns the filtered list.
			get { return GetBindableProperty<List<ActionItem>>(() => ActionItems, new List<ActionItem>()); }
			set { SetBindableProperty<List<ActionItem>>(() => ActionItems, value); }
		}

		public ImageSource PatientImage
		{
			get { return GetBindableProperty<ImageSource>(() => PatientImage, null); }
			set { SetBindableProperty<ImageSource>(() => PatientImage, value); }
		}

		public IAsyncCommand BackgroundTapped_Command
		{
			get { return SetCommandReentranceBlockAsync(() => BackgroundTapped_Command, async () =>
			{
				// Tapping outside the pills closes the popup without any navigation.
				await NavigationManager.Inst.PopPopupAsync(null);
			}); }
		}
		public IAsyncCommand HomePage_Command
		{
			get { return SetCommandReentranceBlockAsync(() => HomePage_Command, async () =>
			{
				// A failed clinical validation ends the command before any page changes.
				if (!(await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.WebRequest)))
				{
					return;
				}
				// Lets a MedicalInfoPage on top run its popped handler before the detail page is
				// replaced.
				await TryInvokePagePopped();
				// A fresh home page keeps this patient selected, so back navigation from pushed
				// pages lands there.
				NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(new ClinicianHomeVM(this.PatientCur)));
			}); }
		}
		public IAsyncCommand PerioButton_Command
		{
			get { return SetCommandReentranceBlockAsync(() => PerioButton_Command, async () =>
			{
				if (!(await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.WebRequest)))
				{
					return;
				}
				await TryInvokePagePopped();
				var perioPage = new PerioExamListPage(PatientCur, PreferenceXamCache.Inst.CurUserNum);
				perioPage.IsClinical = true;

				// The detail page is reset before the push, so the perio page sits directly above
				// the patient's home page.
				NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(new ClinicianHomeVM(this.PatientCur)));
				await NavigationManager.Inst.PushAsync(perioPage, false);
			}); }
		}
		public IAsyncCommand ExamSheetsButton_Command
		{
			get { return SetCommandReentranceBlockAsync(() => ExamSheetsButton_Command, async () =>
			{
				if (!(await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.WebRequest)))
				{
					return;
				}
				await TryInvokePagePopped();
				NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(new ClinicianHomeVM(this.PatientCur)));
				ExamSheetListVM vm = null;
				// GetPrimaryPage assigns vm through the out parameter, and the lambda captures
				// that variable, so vm holds the list view model by the time a sheet is selected.
				var page = ViewManager.ExamSheetVC.GetPrimaryPage(out vm, async (sheet) => await ViewManager.OnExamSheetSelected(sheet, vm), false);
				await NavigationManager.Inst.PushAsync(page, false);
			}); }
		}
		public IAsyncCommand MedicalInfoButton_Command
		{
			get
			{
				return this.SetCommandReentranceBlockAsync(() => MedicalInfoButton_Command, async delegate ()
				{
					// flag is true when validation failed, and the whole body is then skipped.
					bool flag = !await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.WebRequest);
					if (!flag)
					{
						// Unlike the other clinical actions, this one does not call
						// TryInvokePagePopped before resetting the detail page.
						NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(new ClinicianHomeVM(this.PatientCur)));
						await ShowLoadingPage("Loading...");
						// Each exception kind gets its own alert. Once RunWebMethod returns, the
						// page is pushed and the loading page hidden, whether or not the refresh
						// succeeded.
						await ConnectionManager.Inst.RunWebMethod(async delegate ()
						{
							await Injection.Resolve<IMedicalInfo>().RefreshModuleData(this.PatientCur.PatNum, PreferenceXamCache.Inst.CurUserNum, true, true);
						}, async delegate (WebException webEx)
						{
							await DisplayAlert("Error", "A connection error occurred while retrieving the patient's medical info. Make sure your device is connected to the Internet.", "OK");
						}, async delegate (XamException xamEx)
						{
							await DisplayAlert("Error", xamEx.Message, "OK");
						}, async delegate (Exception ex)
						{
							await DisplayAlert("Error", "An unknown error occurred while retrieving the patient's medical info.", "OK");
						}, true);
						await NavigationManager.Inst.PushAsync(new MedicalInfoPage(), false);
						await HideLoadingPage();
					}
				});
			}
		}
		public IAsyncCommand DeselectPatient_Command
		{
			get
			{
				return this.SetCommandReentranceBlockAsync(() => DeselectPatient_Command, async delegate ()
				{
					// The confirmation is shown on the top view model; choosing cancel leaves the
					// patient and pages unchanged.
					bool flag = !await NavigationManager.Inst.GetTopViewModel().DisplayOkCancel("Attention", "The patient will be unselected and you will be sent to the homescreen. All unsaved data will be lost.\nWould you like to continue?");
					if (!flag)
					{
						await Injection.Resolve<IPatientInfo>().DeselectPatient(NavigationManager.Inst.GetTopPage(null));
						// The home view model is built with no patient, matching the deselection.
						NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(new ClinicianHomeVM()));
					}
				});
			}
		}

		/// <summary>
		/// Wraps the named task method below in a reentrance-blocked command.
		/// </summary>
		public IAsyncCommand PaymentPlanButton_Command { get { return SetCommandReentranceBlockAsync(() => PaymentPlanButton_Command, PaymentPlanButton_CommandTask); } }

		private async Task PaymentPlanButton_CommandTask()
		{
			if (!(await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.WebRequest)))
			{
				return;
			}
			await TryInvokePagePopped();
			NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(new ClinicianHomeVM(this.PatientCur)));
			DynamicPaymentPlanModuleDataX moduleData = null;
			await ConnectionManager.Inst.RunWebMethod(async () =>
			{
				// If the call fails, moduleData stays null and the null check below ends the
				// command after the error alert.
				moduleData = await Injection.Resolve<IPaymentPlans>().RefreshPaymentPlanModuleDataX(0L);
			}, Error_Network_webEx, Error_XamException_xamEx, Error_Exception_ex, true);
			if (moduleData == null)
			{
				return;
			}
			// The override is assigned before GetPrimaryPage builds the page and its view model.
			ViewManager.PaymentPlanClinicalVC.CreateVM2Override = () => new PaymentPlanModuleSummaryVM();
			PaymentPlanModuleListVM vm = null;
			var page = ViewManager.PaymentPlanClinicalVC.GetPrimaryPage(out vm, null, false);
			// The loading page covers the time spent handing over the data and pushing the page,
			// and is hidden on the new view model once the push is done.
			await vm.ShowLoadingPage("Loading payment plan...");
			PaymentPlanModuleListVM.PassModuleDataToViewModel(vm, PatientCur.PatNum, moduleData);
			await NavigationManager.Inst.PushAsync(page, false);
			await vm.HideLoadingPage();
		}

		/// <summary>
		/// Passed to RunWebMethod as the handler for connection errors while fetching payment
		/// plans.
		/// </summary>
		private async Task Error_Network_webEx(WebException webEx)
		{
			await DisplayAlert("Error", "A connection error occurred while getting payment plans. Make sure your device is connected to the Internet.", "OK");
		}
		private async Task Error_XamException_xamEx(XamException xamEx)
		{
			await DisplayAlert("Error", xamEx.Message, "OK");
		}
		private async Task Error_Exception_ex(Exception ex)
		{
			await DisplayAlert("Error", "An unknown error occurred while getting the patients payment plans.", "OK");
		}

		public IAsyncCommand PatientImagesButton_Command { get { return SetCommandReentranceBlockAsync(() => PatientImagesButton_Command, PatientImagesButton_CommandTask); } }

		private async Task PatientImagesButton_CommandTask()
		{
			if (!(await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.WebRequest)))
			{
				return;
			}
			await TryInvokePagePopped();
			NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(new ClinicianHomeVM(this.PatientCur)));
			FileListVM vm = null;
			// Selecting a document in the file list goes to Images_vm_SelectDocument_docX.
			var page = ViewManager.FileViewerVC.GetPrimaryPage(out vm, Images_vm_SelectDocument_docX, false);
			// The patient number is set on the list view model after the page is created and
			// before it is pushed.
			vm.PatNum = PatientCur.PatNum;
			await NavigationManager.Inst.PushAsync(page, false);
		}

		private async Task Images_vm_SelectDocument_docX(DocumentX docX)
		{
			// Hands the chosen document to the view manager with this view model as context.
			await ViewManager.GetSelectedDocument(docX, this);
		}

		public IAsyncCommand TreatPlanModule_Command { get { return SetCommandReentranceBlockAsync(() => TreatPlanModule_Command, TreatPlanModule_CommandTask); } }

		private async Task TreatPlanModule_CommandTask()
		{
			if (!(await Injection.Resolve<IViewManager>().ValidateClinical(LoginPopupTypeEnum.WebRequest)))
			{
				return;
			}
			await TryInvokePagePopped();
			NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(new ClinicianHomeVM(this.PatientCur)));
			// This fetch is awaited directly, without RunWebMethod and its error alerts.
			TreatmentPlanModuleDataX moduleData = await Injection.Resolve<ITreatmentPlan>().GetModuleData(PatientCur.PatNum, null);
			ViewManager.TreatmentPlanClinicalVC.CreateVM2Override = () => new TreatPlanModuleSummaryVM();
			TreatmentPlanListVM vm = null;
			var page = ViewManager.TreatmentPlanClinicalVC.GetPrimaryPage(out vm, null, false);
			await vm.ShowLoadingPage("Loading treatment plan...");
			TreatmentPlanListVM.PassModuleDataToViewModel(vm, PatientCur.PatNum, moduleData);
			await NavigationManager.Inst.PushAsync(page, false);
			await vm.HideLoadingPage();
		}

		/// <summary>
		/// Does nothing unless the top page is a MedicalInfoPage whose binding context is a
		/// ViewModelBase; that view model's InvokePagePopped is then awaited.
		/// </summary>
		public async Task TryInvokePagePopped()
		{
			var page = NavigationManager.Inst.GetTopPage(null);
			if (page != null && page is MedicalInfoPage)
			{
				if (page.BindingContext != null && page.BindingContext is ViewModelBase)
				{
					var vm = page.BindingContext as ViewModelBase;
					await vm.InvokePagePopped();
				}
			}
		}

		///<summary>The actions offered for the chosen patient, in the order the flyout lists them. An action that opens the page the
		///patient's bubble stands on (curPage) is left out.</summary>
		private List<ActionItem> BuildActionItems(MADPageX curPage) {
			List<ActionItem> listActionItems=new List<ActionItem> {
				new ActionItem("Home",HomePage_Command,GetActionIcon("house_solid.svg")),
				new ActionItem("Medical Info",MedicalInfoButton_Command,GetActionIcon("file_medical_solid.svg")),
				new ActionItem("Perio Charts",PerioButton_Command,GetActionIcon("tooth_solid.svg")),
				new ActionItem("Exam Sheets",ExamSheetsButton_Command,GetActionIcon("clipboard_list_solid.svg")),
				new ActionItem("Treatment Plans",TreatPlanModule_Command,GetActionIcon("square_check_regular.svg"),MADPageX.TreatPlanModuleEditPlan),
				new ActionItem("Payment Plans",PaymentPlanButton_Command,GetActionIcon("file_invoice_dollar_solid.svg")),
				new ActionItem("Images",PatientImagesButton_Command,GetActionIcon("image_portrait_solid.svg"),MADPageX.Files),
				new ActionItem("Deselect Patient",DeselectPatient_Command,GetActionIcon("xmark_solid.svg")),
			};
			// Keeps each item whose filter array lacks curPage. For example, curPage Files drops
			// Images, and TreatPlanModuleEditPlan drops Treatment Plans; the six items with empty
			// arrays stay on every page.
			return listActionItems.FindAll(x => Array.IndexOf(x.MadPageToFilterOn,curPage)<0);
		}

		private static SvgImageSource GetActionIcon(string fileName) {
			// The resource name is the fixed prefix plus the file name, looked up in the assembly
			// that defines ViewModelBase.
			return SvgImageSource.FromResource("PritaVia.Base.Resources."+fileName,Assembly.GetAssembly(typeof(ViewModelBase)));
		}

		public PatientSelectedBubbleActionsVM(PatientX patient, MADPageX curPage, byte[] patientImage = null)
		{
			this.PatientCur = patient;
			// With no image bytes, a placeholder PNG from the same resource assembly is shown.
			// Otherwise, the stream factory wraps the captured byte array in a new MemoryStream
			// each time it is called.
			this.PatientImage = (patientImage == null) ? ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png", Assembly.GetAssembly(typeof(ViewModelBase))) : ImageSource.FromStream(() => new System.IO.MemoryStream(patientImage));
			// Built last, after PatientCur is set. The commands read PatientCur only when they
			// run.
			this.ActionItems = BuildActionItems(curPage);
		}
	}
}
