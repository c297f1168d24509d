/*
 * A popup that collects three hand-drawn signatures (initials, patient, staff), each on its own
 * pad with a paired text entry, and hands the result to the caller through OnSavePressed. Pads and
 * entries are told apart by comparing their background color with the patient and staff colors in
 * Settings; any other color counts as initials. Finishing a stroke records the gesture, stores the
 * pad's points as stroke lists, updates the matching entry and then takes a screenshot. Saved
 * signatures for the same mode and clinic load into a carousel, and scrolling it fills each part
 * from the stored record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Transformations;
using PritaVia.Base;
using PritaVia.Shared.Events.Common;
using PritaVia.Shared.Helpers;
using PritaVia.Shared.Services;
using PritaVia.Shared.Enum.Common;
using PritaVia.Shared.Models.Common;
using PritaVia.Shared.RealmModels;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ESignaturePage : PopupPage {
		#region Variables
		public EventHandler OnSavePressed { get; set; }
		/// <summary>
		/// One list per point, holding x, y and a third value computed in ConvertToList; replaced
		/// whole each time that pad finishes a stroke.
		/// </summary>
		private List<List<float>> _strokesInitial;
		private List<List<float>> _strokesPatient;
		private List<List<float>> _strokesStaff;
		#endregion

		#region Constructor
		public ESignaturePage(ESignatureMode signatureMode) {
			InitializeComponent();
			_strokesInitial = new List<List<float>>();
			_strokesPatient = new List<List<float>>();
			_strokesStaff = new List<List<float>>();
			// The stroke lists start empty; only the history carousel is filled here.
			GetGestureSignatureHistory(signatureMode);
		}

		#endregion

		#region Delegates
		protected override bool OnBackgroundClicked() {
			//Prevent to close popup by click outside
			return false;
		}
		#endregion

		#region Events
		private void OnSaveBtnClicked(object sender, EventArgs e) {
			// Save needs at least one non-blank entry, and no pad may be mid-drawing; only then
			// does the popup notify, close the recording, serialize it and close.
			if (string.IsNullOrEmpty(entryInitial.InsertedString.Trim()) && string.IsNullOrEmpty(entryPatient.InsertedString.Trim()) && string.IsNullOrEmpty(entryStaff.InsertedString.Trim())) {
				// do not proceed when all string entries (initial, patient, staff) are empty
				UserDialogs.Instance.ToastShort(LanguageService.g("ESignaturePage", "No signature is stated."));
			}
			else {
				if (canvasPatient.DrawingStarted || canvasInitial.DrawingStarted || canvasStaff.DrawingStarted) {
					ToastService toastService = new ToastService();
					toastService.ShowToast_Warning(LanguageService.g("CustomSignatureView", "Please save or clear signature first"));
				}
				else {
					// The subscriber runs before recording ends and before the popup is popped, so
					// it still sees the page in its open state.
					OnSavePressed?.Invoke(this, null);
					GestureRecorderService.EndRecording();
					GestureRecorderService.SerializeGestures();
					PopupNavigation.Instance.PopAsync();
				}
			}
		}

		private void OnHideBtnClick(object sender, EventArgs e) {
			PopupNavigation.Instance.PopAsync();
		}

		private void OnClearAll(object sender, EventArgs e) {
			canvasInitial.Clear();
			canvasPatient.Clear();
			canvasStaff.Clear();
			// UpdateEntry writes to the entry of the pad on the selected tab, not the pad passed
			// here, so these three calls all touch that one entry before the explicit resets
			// below.
			UpdateTextEntry(canvasInitial.Signature);
			UpdateTextEntry(canvasPatient.Signature);
			UpdateTextEntry(canvasStaff.Signature);
			entryInitial.InsertedString = string.Empty;
			entryPatient.InsertedString = string.Empty;
			entryStaff.InsertedString = string.Empty;
			// Restarts gesture recording so strokes drawn before the clear are not kept.
			GestureRecorderService.Init();
		}

		private void OnDrawingStarted(object sender, EventArgs e) {
			CustomSignatureView signaturePad = sender as CustomSignatureView;
			signaturePad.DrawingStarted = true;
		}

		private void OnDrawingFinished(object sender, EventArgs e) {
			CustomSignatureView signaturePad = sender as CustomSignatureView;
			ESignatureGesture gesture;
			if (signaturePad.BackgroundColor == Color.FromHex(Settings.ESignPatientBackgroundColor)) {
				gesture = ESignatureGesture.Patient;
				_strokesPatient = ConvertToList(signaturePad.Points);
			}
			else if (signaturePad.BackgroundColor == Color.FromHex(Settings.ESignStaffBackgroundColor)) {
				gesture = ESignatureGesture.Staff;
				_strokesStaff = ConvertToList(signaturePad.Points);
			}
			else {
				gesture = ESignatureGesture.Initials;
				_strokesInitial = ConvertToList(signaturePad.Points);
			}
			// The recorder gets the raw points, while the field above gets the converted lists.
			GestureRecorderService.Add(gesture, signaturePad.Points);
			signaturePad.DrawingStarted = false;
			// Update ResultText
			UpdateTextEntry(signaturePad.Signature);
		}
		#endregion

		#region Private Functions
		private void UpdateTextEntry(CustomSignatureImage signature) {
			string inserted = string.Empty;
			// A null signature yields an empty insertion, which after the added space and the trim
			// becomes an empty string.
			if (signature != null) {
				inserted = signature.Insertion;
			}
			UpdateEntry(inserted + " ");
		}

		private void UpdateEntry(string insert = null) {
			if (insert != null) {
				// The pad is chosen by the selected tab; an index outside 0 to 2 gives null and
				// nothing is updated.
				CustomSignatureView signaturePad = GetCustomSignatureView();
				if (signaturePad != null) {
					PritaViaEntryView entry = GetEntryView(signaturePad);
					if (entry != null) {
						// Trigger the entry's TextChanged event
						entry.InsertedString = insert.Trim();

						// UpdateStrokes has no await, so it finishes before the continuation takes
						// the screenshot.
						UpdateStrokes(entry).ContinueWith(delegate {
							ScreenshotService service = new ScreenshotService();
							var stream = service.Capture(null, true);
							ImageSource imageSource = ImageSource.FromStream(() => stream);
							ConvertImageToByteArray(imageSource);
						});
					}
				}
			}
		}

		private void GetGestureSignatureHistory(ESignatureMode signatureMode) {
			var realmBankRepo = new RealmManager();
			// Records are first made distinct to the second of their timestamp, so two saved
			// within the same second show once. The filter then keeps a record that matches both
			// the mode and the current clinic.
			List<ESignature> signatureList = realmBankRepo.RealmInstance().All<ESignature>().DistinctBy(tbl => new { tbl.DateTimeStamp.Year, tbl.DateTimeStamp.Month, tbl.DateTimeStamp.Day, tbl.DateTimeStamp.Hour, tbl.DateTimeStamp.Minute, tbl.DateTimeStamp.Second }).ToList().FindAll(tbl => tbl.Mode == signatureMode && tbl.ClinicNum == Settings.ClinicId).ToList();
			// The carousel gets its own copy of the filtered list.
			signaturePage_CarouselView.ItemsSource = new List<ESignature>(signatureList);
		}
		#endregion

		#region Helper Functions

		#region Entry Functions
		private async Task UpdateStrokes(PritaViaEntryView entry) {
			if (entry.BackgroundColor == Color.FromHex(Settings.ESignPatientBackgroundColor)) {
				// Overwrites the list ConvertToList set in OnDrawingFinished with the entry's
				// logs, so after a finished stroke the entry's version is what remains.
				_strokesPatient = entry._currentSignatureList.logs;
			}
			else if (entry.BackgroundColor == Color.FromHex(Settings.ESignStaffBackgroundColor)) {
				_strokesStaff = entry._currentSignatureList.logs;
			}
			else {
				_strokesInitial = entry._currentSignatureList.logs;
			}
		}

		private List<List<float>> ConvertToList(IEnumerable<Point> points) {
			List<List<float>> result = new List<List<float>>();
			foreach (Point point in points) {
				// The third value is the square root of x times y, taken modulo 4 as a float: a
				// point (3, 12) gives sqrt(36) = 6, so 6 % 4 = 2. A negative product gives NaN.
				result.Add(new List<float>() { (float)point.X, (float)point.Y, (float)Math.Sqrt(point.X * point.Y) % 4 });
			}
			return result;
		}
		#endregion

		#region Data Functions
		#endregion

		#region Static Functions

		#endregion

		#region Controls Functions
		private CustomSignatureView GetCustomSignatureView() {
			switch (signaturePage_MultiView.SelectedIndex) {
				case 0:
					return canvasInitial;
				case 1:
					return canvasPatient;
				case 2:
					return canvasStaff;
				default:
					return null;
			}
		}

		private PritaViaEntryView GetEntryView(CustomSignatureView signaturePad) {
			// Uses the same color test as OnDrawingFinished and UpdateStrokes, so a pad and its
			// entry must share a background color.
			if (signaturePad.BackgroundColor == Color.FromHex(Settings.ESignPatientBackgroundColor)) {
				return entryPatient;
			}
			else if (signaturePad.BackgroundColor == Color.FromHex(Settings.ESignStaffBackgroundColor)) {
				return entryStaff;
			}
			else {
				return entryInitial;
			}
		}
		#endregion

		#endregion
		private void SignaturePage_CarouselView_PositionChanged(object sender, PositionChangedEventArgs e) {
			// Position -1 means the carousel has no current item, so nothing is loaded.
			if (e.CurrentPosition != -1) {
				ESignature esignature_history = signaturePage_CarouselView.CurrentItem as ESignature;
				// For each part, a stored edit shows its saved image and text and switches that
				// part's multi-view to index 1; otherwise the image and text are cleared and index
				// 0 is shown.
				if (esignature_history.EditsInitials != null) {
					imageInitial.Source = ImageSource.FromFile(esignature_history.EditsInitialsImagePath);
					entryInitial.InsertedString = esignature_history.EditsInitialsString;
					signaturePage_InitialMultiView.SelectedIndex = 1;
				}
				else {
					imageInitial.Source = null;
					entryInitial.InsertedString = "";
					signaturePage_InitialMultiView.SelectedIndex = 0;
				}
				if (esignature_history.EditsPatient != null) {
					imagePatient.Source = ImageSource.FromFile(esignature_history.EditsPatientImagePath);
					entryPatient.InsertedString = esignature_history.EditsPatientString;
					signaturePage_PatientMultiView.SelectedIndex = 1;
				}
				else {
					imagePatient.Source = null;
					entryPatient.InsertedString = "";
					signaturePage_PatientMultiView.SelectedIndex = 0;
				}
				if (esignature_history.EditsStaff != null) {
					imageStaff.Source = ImageSource.FromFile(esignature_history.EditsStaffImagePath);
					entryStaff.InsertedString = esignature_history.EditsStaffString;
					signaturePage_StaffMultiView.SelectedIndex = 1;
				}
				else {
					imageStaff.Source = null;
					entryStaff.InsertedString = "";
					signaturePage_StaffMultiView.SelectedIndex = 0;
				}
			}
		}
	}
}
