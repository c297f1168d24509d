/*
 * Backs a popup of actions for the selected patient, showing the patient's name, photo and a list
 * of ActionItem entries, each pairing a label, an SVG icon and one of the commands below. The
 * constructor takes the patient, the page the popup was opened from and optional photo bytes, and
 * builds the item list from that page. Most commands close the popup, stop if ValidateClinical
 * fails, then open a screen for PatientCur. Deselecting instead asks for confirmation, clears the
 * patient and returns to the clinician home page.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Staff;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamPage(MADPageX.CloseDialog, false, IsClinical = true)]
    public partial class PatientSelectedBubbleActionsVM : ViewModelBase
    {
        #region Properties
        public PatientX PatientCur {
            get => GetBindableProperty(() => PatientCur, null);
            set
            {
                SetBindableProperty(() => PatientCur, value);
                // Setting the patient also refreshes PatientInitials; FName "Ann" and LName "Lee"
                // give "Ann Lee.", and a null patient gives an empty string.
                PatientInitials = value == null ? "" : value.FName + " " + value.LName + ".";
            }
        }

        public string PatientInitials {
            get => GetBindableProperty(() => PatientInitials, "");
            set => SetBindableProperty(() => PatientInitials, value);
        }

        public List<ActionItem> ActionItems {
            get => GetBindableProperty(() => ActionItems, new List<ActionItem>());
            set => SetBindableProperty(() => ActionItems, value);
        }

        public ImageSource PatientImage {
            get => GetBindableProperty(() => PatientImage, null);
            set => SetBindableProperty(() => PatientImage, value);
        }
        #endregion
        #region Commands

        public IAsyncCommand BackgroundTapped_Command {
            get => SetCommandReentranceBlockAsync(() => BackgroundTapped_Command, async () => {
                await NavigationManager.Inst.PopPopupAsync();
            });
        }
        public IAsyncCommand PerioButton_Command {
            get => SetCommandReentranceBlockAsync(() => PerioButton_Command, async () => {
                await NavigationManager.Inst.PopPopupAsync();
                // The popup is popped before the clinical check, so if ValidateClinical fails the
                // popup is already gone and nothing is pushed; the other clinical commands keep
                // the same order.
                if(!await Injection.Resolve<IViewManager>().ValidateClinical())
                    return;
                await NavigationManager.Inst.PushAsync(new PerioExamListPage(PatientCur,PreferenceXamCache.Inst.CurUserNum),false);
            });
        }

        public IAsyncCommand ExamSheetsButton_Command {
            get => SetCommandReentranceBlockAsync(() => ExamSheetsButton_Command, async () => {
                await NavigationManager.Inst.PopPopupAsync();
                if(!await Injection.Resolve<IViewManager>().ValidateClinical())
                    return;
                ExamSheetListVM vm = null;
                // vm starts null and is assigned through ref by GetPrimaryPage; the selection
                // lambda captures the variable, so when a sheet is picked it sees the assigned
                // view model.
                await NavigationManager.Inst.PushAsync(ViewManager.ExamSheetVC.GetPrimaryPage(ref vm, async(sheet)=>await ViewManager.OnExamSheetSelected(sheet,vm)),false);
            });
        }

        public IAsyncCommand DeselectPatient_Command {
            get => SetCommandReentranceBlockAsync(() => DeselectPatient_Command, async () => {
                // Confirmation comes before popping, so Cancel leaves the popup open and the
                // patient still selected.
                if(!await NavigationManager.Inst.GetTopViewModel().DisplayOkCancel("Attention", "The patient will be unselected and you will be sent to the homescreen. All unsaved data will be lost.\nWould you like to continue?"))
                    return;
                await NavigationManager.Inst.PopPopupAsync();
                await Injection.Resolve<IPatientInfo>().DeselectPatient(NavigationManager.Inst.GetTopPage());
                // The detail page is replaced with a fresh home page only after the patient is
                // deselected.
                NavigationManager.Inst.SetDetailPage(new ClinicianHomePage(new ClinicianHomeVM()));
            });
        }
        public IAsyncCommand PaymentPlanButton_Command {
            get => SetCommandReentranceBlockAsync(() => PaymentPlanButton_Command, async () => {
                await NavigationManager.Inst.PopPopupAsync();
                if(!await Injection.Resolve<IViewManager>().ValidateClinical())
                    return;
                // Unlike the other commands, this hands only the patient number to
                // PaymentPlanListVM instead of pushing a page here.
                await PaymentPlanListVM.PassPatientToViewModel(PatientCur.PatNum);
            });
        }

        public IAsyncCommand PatientImagesButton_Command {
            get => SetCommandReentranceBlockAsync(() => PatientImagesButton_Command , async () => {
                await NavigationManager.Inst.PopPopupAsync();
                if(!await Injection.Resolve<IViewManager>().ValidateClinical())
                    return;
                FileListVM vm = null;
                Page page = ViewManager.FileViewerVC.GetPrimaryPage(ref vm, async (docX) =>
                {
                    await ViewManager.GetSelectedDocument(docX, this);
                });
                // GetPrimaryPage has assigned vm through ref, so PatNum is set here, before the
                // page is pushed.
                vm.PatNum = PatientCur.PatNum;
                await NavigationManager.Inst.PushAsync(page, false);
            });
        }
        public IAsyncCommand TreatPlanModule_Command {
            get => SetCommandReentranceBlockAsync(() => TreatPlanModule_Command, async () => {
                await NavigationManager.Inst.PopPopupAsync();
                if(!await Injection.Resolve<IViewManager>().ValidateClinical())
                    return;
                // Module data is fetched first, and the override is set before GetPrimaryPage runs
                // so it is in place when the page is built.
                var moduleData = await Injection.Resolve<ITreatmentPlan>().GetModuleData(PatientCur.PatNum);
                ViewManager.TreatmentPlanClinicalVC.CreateVM2Override = () => new TreatPlanModuleSummaryVM();
                TreatmentPlanListVM vm = null;
                Page page = ViewManager.TreatmentPlanClinicalVC.GetPrimaryPage(ref vm, null);
                // The loading page stays up while the module data is passed and the page is
                // pushed, and is hidden only after the push.
                await vm.ShowLoadingPage("Opening Treatment Plan page");
                TreatmentPlanListVM.PassModuleDataToViewModel(vm,PatientCur.PatNum,moduleData);
                await NavigationManager.Inst.PushAsync(page,false);
                await vm.HideLoadingPage();
            });
        }
        #endregion
        public PatientSelectedBubbleActionsVM(PatientX patient, MADPageX curPage,byte[] patientImage = null)
        {
            PatientCur = patient;
            // Without photo bytes an embedded no-photo image from the assembly holding
            // ViewModelBase is used; with bytes, each call of the stream factory wraps them in a
            // new MemoryStream.
            PatientImage = patientImage == null ? ImageSource.FromResource("PritaVia.Base.Resources.ic_no_photo_256pt.png", Assembly.GetAssembly(typeof(ViewModelBase))) : ImageSource.FromStream(() => new System.IO.MemoryStream(patientImage));
            // PatientCur is set first, which also fills PatientInitials, before the action list is
            // built for curPage.
            ActionItems = BuildActionItems(curPage);
        }

        /// <summary>
        /// One entry in the popup's list; MadPageToFilterOn holds the pages passed as params, and
        /// is an empty array when none are given.
        /// </summary>
        public class ActionItem
        {
            public string ActionText { get; set; }
            public IAsyncCommand ActionCommand { get; set; }
            public SvgImageSource ActionIcon { get; set; }
            public MADPageX[] MadPageToFilterOn;

            public ActionItem(string actionText,IAsyncCommand actionCommand,SvgImageSource actionIcon,params MADPageX[] madPageToFilterOn)
            {
                ActionText = actionText;
                ActionCommand = actionCommand;
                ActionIcon = actionIcon;
                MadPageToFilterOn = madPageToFilterOn;
            }
        }
    }
}
