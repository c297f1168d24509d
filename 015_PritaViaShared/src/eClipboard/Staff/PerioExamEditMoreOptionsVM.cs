/*
 * Backs the perio exam's more-options popup with four async commands. It holds the patient, exam,
 * per-tooth bindables and settings passed in by the caller and hands them on. Settings go to the
 * edit-settings popup. The patient and exam numbers go to the server, which builds a graphical
 * chart PDF that is then downloaded and opened in a file viewer. The teeth's measurements go to
 * the summary page. Graphical and Summary both end by running CloseCommand, so the popup is popped
 * only after the next page is pushed.
 */
using PritaVia.Base;
using System;
using System.Collections.Generic;
using System.Net;
using Rg.Plugins.Popup.Pages;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using System.Linq;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class PerioExamEditMoreOptionsVM : ViewModelBase
	{
		#region Fields
		/// <summary>
		/// Public fields that only the constructor sets; none of the commands reassigns them.
		/// </summary>
		public PatientX Patient;
		public PerioExamX PerioExam;
		public List<PerioToothBindable> ListPerioToothBindables;
		public PerioExamSettings PerioExamSettings;
		#endregion

		#region Methods
		public PerioExamEditMoreOptionsVM(PatientX patient,
													PerioExamX perioExam,
													List<PerioToothBindable> listPerioToothBindables,
													PerioExamSettings settings)
		{
			this.Patient = patient;
			this.PerioExam = perioExam;
			this.ListPerioToothBindables = listPerioToothBindables;
			this.PerioExamSettings = settings;
		}
		#endregion

		#region Commands
		/// <summary>
		/// Opens the settings popup on top of this one; unlike the other commands, it does not
		/// close the more-options popup.
		/// </summary>
		public IAsyncCommand SettingsCommand => SetCommandReentranceBlockAsync(nameof(SettingsCommand),
			async () =>
			{
				// Navigate to the Edit Settings page
				var settingsPopup = new PerioExamEditSettingsPopup(new PerioExamEditSettingsVM(this.PerioExamSettings));
				await NavigationManager.Inst.PushPopupAsync(settingsPopup, true);
			});

		public IAsyncCommand GraphicalCommand => SetCommandReentranceBlockAsync(nameof(GraphicalCommand),
			async () =>
			{
				await ShowLoadingPage("Loading...");

				// Have the server create the graphical perio chart pdf
				long mobileDataByteNum = 0;
				bool isSuccessful = await ConnectionManager.Inst.RunWebMethod
					(
						async () =>
						{
							// A null patient or exam sends 0 as its number; the returned number
							// names the stored PDF and is used for the download below.
							mobileDataByteNum = await Injection.Resolve<IPerio>().CreatePerioChartPdf
							(
								patNum: Patient?.PatNum ?? 0,
								perioExamNum: PerioExam?.PerioExamNum ?? 0
							);
						},
						async (WebException web) =>
						{
							await DisplayAlert("Connection Error", "Could not establish a connection. Please reload and try again.", "Ok");
						},
						async (XamException xam) =>
						{
							await DisplayAlert("Error", xam.Message, "Ok");
						},
						async (Exception ex) =>
						{
							await DisplayAlert("Unknown Error", "An unknown error occurred. Please try again.", "Ok");
						},
						true
					);
				// On failure the handler above has already shown its alert, so this only removes
				// the loading page and stops before any download.
				if (!isSuccessful)
				{
					await HideLoadingPage();
					return;
				}

				// Download the pdf file given the MobileData_MobileDataByteNum which was returned by the server
				var pdfPath = await ConnectionManager.Inst.RunWebGetMobileDataBytes(this, mobileDataByteNum);

				// Get the local path of the pdf based on the StorageManager
				var localFilePath = await StorageManager.GetPathForPdf(mobileDataByteNum, pdfPath, DirectoryType.Temp);
				// An empty path means no local file is available; the loading page is hidden
				// before the alert, and the popup stays open.
				if (localFilePath.IsNullOrEmpty())
				{
					await HideLoadingPage();
					await DisplayAlert("File Not Found", "The graphical perio chart could not be found.", "Ok");
					return;
				}

				// Hiding here, before the viewer is pushed, means every exit path of this command
				// removes the loading page.
				await HideLoadingPage();

				// Navigate to the Pdf Viewer page
				await NavigationManager.Inst.PushAsync(new FileViewerPage(localFilePath, DirectoryType.Temp, "Perio Chart"), false);

				// Close the more options popup
				await this.CloseCommand.ExecuteAsync();
			});

		public IAsyncCommand SummaryCommand => SetCommandReentranceBlockAsync(nameof(SummaryCommand),
			async () =>
			{
				// SelectMany flattens each tooth's measurement list into one list; two teeth with
				// six measurements each give twelve.
				await ShowLoadingPage("Loading...");

				// Navigate to the Perio Exam Summary page
				await NavigationManager.Inst.PushAsync(new PerioExamOverviewPage(Patient, PerioExam, ListPerioToothBindables.SelectMany(x => x.ListMeasurementsForTooth).ToList()), false);

				// The loading page is hidden only after the summary page has been pushed.
				await HideLoadingPage();

				// Close the more options popup
				await this.CloseCommand.ExecuteAsync();
			});

		/// <summary>
		/// Also runs as the last step of GraphicalCommand and SummaryCommand.
		/// </summary>
		public IAsyncCommand CloseCommand => SetCommandReentranceBlockAsync(nameof(CloseCommand),
			async () =>
			{
				// Close the more options popup
				await NavigationManager.Inst.PopPopupAsync();
			});
		#endregion
	}
}
