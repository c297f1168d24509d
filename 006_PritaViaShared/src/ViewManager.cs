/*
 * Holds shared split-page controllers for pharmacies, patients, settings and treatment plans, and
 * runs a QR-code unlock flow. TryGetScanView may first reset an open treatment plan view, then
 * calls TryGetScannedUnlockResult. That method checks camera permission, scans through
 * TryGetScannerResult and verifies the code with the server. A treatment-plan result is saved as a
 * PDF and passed to the treatment plan list view model. Each step stops early or returns null on
 * failure, and scan and verification failures show an error toast.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PritaVia.Base;
using PritaVia.Shared.Checkin;
using PritaVia.Shared.MobileWeb;
using RenneRen;
using System.Text;
//The view models of these views that no part holds in the older namespaces stand in the newer ones.
using PharmacyVM = PritaVia.Shared.eClipboard.Staff.PharmacyVM;
using PatientSearchVM = PritaVia.Shared.eClipboard.Staff.PatientSearchVM;
using SettingsSecondaryView = PritaVia.Shared.eClipboard.Staff.SettingsSecondaryView;
using SettingsSecondaryVM = PritaVia.Shared.eClipboard.Staff.SettingsSecondaryVM;
using TreatmentPlanListVM = PritaVia.Shared.eClipboard.Patient.TreatmentPlanListVM;
using TreatmentPlanVM = PritaVia.Shared.eClipboard.Patient.TreatmentPlanVM;

namespace PritaVia.Shared
{
	public static class ViewManager
	{
		//Static Views
		//needs to be thread safe
		public static SplitPageController<PharmaciesList, PharmacyView, PharmaciesListVM, PharmacyVM, PharmacyX> PharmaciesVC = new SplitPageController<PharmaciesList, PharmacyView, PharmaciesListVM, PharmacyVM, PharmacyX>
		{
			PagePrimaryTitle = "Pharmacies",
			GetSelectedItemTitle = (PharmacyX pharmacyX) => { return pharmacyX.StoreName; },
		};

		/// <summary>
		/// The detail title joins the patient's display first name and last name with a single
		/// space.
		/// </summary>
		public static SplitPageController<PatientSearchList, PatientView, PatientSearchVM, PatientViewVM, PatientX> PatientSearchVC = new SplitPageController<PatientSearchList, PatientView, PatientSearchVM, PatientViewVM, PatientX>
		{
			PagePrimaryTitle = $"{TabPageTitles.Patients}",
			GetSelectedItemTitle = (PatientX patientX) => { return $"{patientX.DisplayFirstName} {patientX.LName}"; },
		};

		/// <summary>
		/// Settings items are MenuItem objects, so the detail title is the selected entry's Title.
		/// </summary>
		public static SplitPageController<SettingsView, SettingsSecondaryView, SettingsVM, SettingsSecondaryVM, MenuItem> SettingsVC = new SplitPageController<SettingsView, SettingsSecondaryView, SettingsVM, SettingsSecondaryVM, MenuItem>
		{
			PagePrimaryTitle = "Settings",
			GetSelectedItemTitle = (MenuItem menuItem) => { return menuItem.Title; },
		};

		public static SplitPageController<TreatmentPlanList, TreatmentPlanView, TreatmentPlanListVM, TreatmentPlanVM, TreatmentPlanX> TreatmentPlanVC = new SplitPageController<TreatmentPlanList, TreatmentPlanView, TreatmentPlanListVM, TreatmentPlanVM, TreatmentPlanX>
		{
			PagePrimaryTitle = "Treatment Plans",
			GetSelectedItemTitle = (TreatmentPlanX treatPlanX) => { return treatPlanX.Heading; },
		};

		/// <summary>
		/// Returns null when camera permission is not granted, the scan is empty, or verification
		/// fails. Only the last case toasts here, because TryGetScannerResult shows its own toast.
		/// </summary>
		public static async Task<MobileDataByteX> TryGetScannedUnlockResult(eActionType targetActionType = eActionType.None)
		{
			if (!await NavigationManager.Inst.GetTopViewModel().PermissionIsGranted<Permissions.Camera>(true))
				return null;

			string rawQrScanResult = await TryGetScannerResult(targetActionType);
			if (rawQrScanResult.IsNullOrEmpty())
				return null;

			// The lambdas below capture these variables. On success dataBytes holds the server's
			// answer, and each exception handler puts its message into error.
			MobileDataByteX dataBytes = null;
			string error = "";
			if (!await ConnectionManager.Inst.RunWebMethodShowLoading(NavigationManager.Inst.GetTopViewModel(), "Verifying Unlock Code...",
			async () => { dataBytes = await Injection.Resolve<ICheckinStart>().IsValidUnlockCode(rawQrScanResult); },
			async (WebException e) => { error = "Error while attempting retrieve the unlock code:" + e.Message; },
			async (XamException e) => { error = e.Message; },
			async (Exception e) => { error = "Error while attempting retrieve the unlock code: " + e.Message; }, true))
			{
				// The error text set by the matching handler is shown as a long toast.
				Injection.Resolve<IToast>().ShowToastError(error, ToastLength.Long);
				return null;
			}

			// The success toast includes the raw scanned text.
			Injection.Resolve<IToast>().ShowToastSuccess("Successfully unlocked with code: " + rawQrScanResult, ToastLength.Long);
			return dataBytes;
		}

		public static async Task<string> TryGetScannerResult(eActionType targetActionType = eActionType.None)
		{
			ZXing.Result result = await Injection.Resolve<IOdCodeScanner>().GetScanResult(targetActionType);
			// A null result or empty text counts as a failure. The toast is shown here so that
			// callers only need to check for null.
			if (result == null || result.Text.IsNullOrEmpty())
			{
				Injection.Resolve<IToast>().ShowToastError("Failed to scan code.", ToastLength.Long);
				return null;
			}

			return result.Text;
		}

		public static async Task TryGetScanView(eActionType targetActionType = eActionType.None)
		{
			// The user is asked to confirm a reset only for a treatment plan scan while that view
			// is already open. Cancelling stops before any scan, and confirming swaps in a
			// CheckinPage first.
			if (targetActionType == eActionType.Treatplans && TreatmentPlanVC.IsOpen(out Page currentPage, out TreatmentPlanListVM viewModel))
			{
				if (!await viewModel.DisplayOkCancel("Reset View", "Would you like to reset this view?\nAny current Treatment Plans will be removed from " +
						"this device."))
					return;

				NavigationManager.Inst.SetDetailPage(new CheckinPage());
			}

			MobileDataByteX unlockBytes = await TryGetScannedUnlockResult(targetActionType);
			// Results of any other action type end the method with nothing further done.
			if (unlockBytes == null)
				return;
			else if (unlockBytes.ActionType == eActionType.Treatplans)
			{
				// GetPrimaryPage also returns the list view model, which is given the patient
				// number before the PDF is saved.
				NavigationManager.Inst.SetDetailPage(TreatmentPlanVC.GetPrimaryPage(out TreatmentPlanListVM tpListVM));

				tpListVM.PatNum = unlockBytes.PatNum;
				await tpListVM.ShowLoadingPage("Saving PDF");
				// The PDF is named after MobileDataByteNum and its bytes come from base64
				// RawBase64Data. An empty file name ends the flow after the loading page is
				// hidden.
				string pdfFileName = await StorageManager.TrySavePdfAsync(
					unlockBytes.MobileDataByteNum.ToString(), Convert.FromBase64String(unlockBytes.RawBase64Data));
				if (pdfFileName.IsNullOrEmpty())
				{
					await tpListVM.HideLoadingPage();
					return;
				}

				await tpListVM.ShowLoadingPage("Opening Treatment Plan page");

				// RawBase64Tag decodes to UTF-8 text that is split on "###" with empty pieces
				// dropped. For example, "A###5###true###0" gives "A", "5", "true", "0".
				List<string> tpDataDecoded =
						Encoding.UTF8.GetString(Convert.FromBase64String(unlockBytes.RawBase64Tag)).Split(new string[] { "###" },
								StringSplitOptions.RemoveEmptyEntries).ToList();

				// The four pieces are passed in order as a string, a long, a bool and DateTime
				// ticks. Fewer than four pieces, or pieces that do not parse, throw.
				await TreatmentPlanListVM.PassTpToViewModel(unlockBytes.PatNum, tpDataDecoded[0], pdfFileName,
						long.Parse(tpDataDecoded[1]), bool.Parse(tpDataDecoded[2]), new DateTime(long.Parse(tpDataDecoded[3])));

				await tpListVM.HideLoadingPage();
			}
		}
	}
}
