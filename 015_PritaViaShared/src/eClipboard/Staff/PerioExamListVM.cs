/*
 * View model for a page listing one patient's perio exams, which loads them and lets staff add,
 * open or delete exams. The constructor requires a patient, and OnPagePushed fetches that
 * patient's exams through the IPerio service and stores them newest first. The three commands do
 * nothing until IsLoaded is set, and each server call goes through ConnectionManager, which shows
 * an alert for web, Xam or other errors. New exams go to the top of the list, opening an exam
 * loads its measurements before pushing the edit page, and deletion asks for confirmation first.
 */
using PritaVia.Base;
using System.Threading.Tasks;
using PritaVia.Shared;
using Xamarin.Forms;
using RenneRen;
using System.Collections.Generic;
using System.Linq;
using System;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamPage(23)]
	public class PerioExamListVM : ViewModelBase {

		public PatientX Patient {
			get { return GetBindableProperty(() => Patient, null); }
			set { SetBindableProperty(() => Patient, value); }
		}

		public CustomObservableCollection<PerioExamX> ListPerioExams {
			get { return GetBindableProperty(() => ListPerioExams, null); }
			set { SetBindableProperty(() => ListPerioExams, value); }
		}

		public bool IsLoaded {
			get { return GetBindableProperty(() => IsLoaded, false); }
			set { SetBindableProperty(() => IsLoaded, value); }
		}

		public string PerioExamsTitle {
			// Relies on Patient being non-null, which the constructor enforces.
			get { return "Perio Exams: " + Patient.DisplayFirstName; }
		}

		public PerioExamListVM(PatientX patient, long eClipboardUserNumOverride = 0) {
			if(patient == null) {
				throw new ApplicationException("Passed a null PatientX in PerioExamListVM.");
			}
			Patient = patient;
			_eClipboardUserNumOverride = eClipboardUserNumOverride;
		}

		/// <summary>
		/// Passed to both CreateNewExam and DeleteExam, and defaults to 0 when the caller gives no
		/// override.
		/// </summary>
		private long _eClipboardUserNumOverride { get; set; }

		public override async Task OnPagePushed() {
			List<PerioExamX> listExams = null;
			await ConnectionManager.Inst.RunWebMethod(
			webMethod: async () => {
				listExams = await Injection.Resolve<IPerio>().GetPerioExamsForPatient(Patient?.PatNum ?? 0);
			},
			onWebException: async (web) => {
				await DisplayAlert("Connection Error", "Could not establish a connection. Please reload and try again.", "Ok");
			},
			onXamException: async (xam) => {
				await DisplayAlert("Error", xam.Message, "Ok");
			},
			onUnhandledException: async (ex) => {
				await DisplayAlert("Unknown Error", "An unknown error occurred. Please try again.", "Ok");
			});
			// Set whether or not the fetch succeeded, so the commands become usable even when
			// ListPerioExams is still null.
			IsLoaded = true;
			if(listExams != null) {
				// Sorting by ExamDate descending puts the newest exam at index 0, which matches
				// NewExamCommand inserting new exams at position 0.
				ListPerioExams = new CustomObservableCollection<PerioExamX>(listExams.OrderByDescending(x => x.ExamDate));
			}
		}

		public IAsyncCommand NewExamCommand {
			get {
				return SetCommandReentranceBlockAsync(() => NewExamCommand, async () => {
					if(!IsLoaded) {
						return;
					}
					PerioExamX exam = null;
					// The command stops here when the wrapped call reports failure, so the list is
					// only changed after the server has created the exam.
					if(!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Creating Exam...",
					webMethod: async () => {
						exam = await Injection.Resolve<IPerio>().CreateNewExam(Patient.PatNum, _eClipboardUserNumOverride);
					},
					onWebException: async (web) => {
						await DisplayAlert("Connection Error", "Could not establish a connection. Please try again.", "Ok");
					},
					onXamException: async (xam) => {
						await DisplayAlert("Error", xam.Message, "Ok");
					},
					onUnhandledException: async (ex) => {
						await DisplayAlert("Unknown Error", "An unknown error occurred. Please try again.", "Ok");
					})) { return; }
					if(exam != null) {
						// The list can still be null if the initial load failed, so it is created
						// empty before the insert.
						if(ListPerioExams == null) {
							ListPerioExams = new CustomObservableCollection<PerioExamX>(new List<PerioExamX>());
						}
						ListPerioExams.Insert(0, exam);
					}
				});;
			}
		}


		public IAsyncCommand<PerioExamX> EditExamCommand {
			get {
				return SetCommandReentranceBlockAsync<PerioExamX>(() => EditExamCommand, async (exam) => {
					if(exam == null || !IsLoaded) {
						return;
					}
					List<PerioMeasureX> listMeasurements = null;
					try {
						// The loading page is shown by hand here rather than through
						// RunWebMethodShowLoading, so that it stays up while the edit page is
						// pushed.
						await ShowLoadingPage("Loading Exam...");
						if(await ConnectionManager.Inst.RunWebMethod(
						webMethod: async () => {
							listMeasurements = await Injection.Resolve<IPerio>().GetMeasurementsForExam(exam.PerioExamNum);
						},
						onWebException: async (web) => {
							await DisplayAlert("Connection Error", "Could not establish a connection. Please try again.", "Ok");
						},
						onXamException: async (xam) => {
							await DisplayAlert("Error", xam.Message, "Ok");
						},
						onUnhandledException: async (ex) => {
							await DisplayAlert("Unknown Error", "An unknown error occurred. Please try again.", "Ok");
						})) {
							// Navigation happens only when the measurements call reports success,
							// and the exam and its measurements go together to the edit page.
							await NavigationManager.Inst.PushAsync(new PerioExamEditPage(Patient, exam, listMeasurements));
						}
						else {
							return;
						}
					}
					finally {
						// Runs on success, on the early return and on any exception, so the
						// loading page is always dismissed.
						await HideLoadingPage();
					}
				});
			}
		}

		public IAsyncCommand<PerioExamX> DeleteExamCommand {
			get {
				return SetCommandReentranceBlockAsync<PerioExamX>(() => DeleteExamCommand, async (exam) => {
					if(exam == null || !IsLoaded) {
						return;
					}
					if(!await DisplayYesNo("Delete Exam?", $"Are you sure you want to delete this exam?")) {
						return;
					}
					if(!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Deleting Exam...",
					webMethod: async () => {
						await Injection.Resolve<IPerio>().DeleteExam(exam.PerioExamNum, _eClipboardUserNumOverride);
					},
					onWebException: async (web) => {
						await DisplayAlert("Connection Error", "Could not establish a connection. Please try again.", "Ok");
					},
					onXamException: async (xam) => {
						await DisplayAlert("Error", xam.Message, "Ok");
					},
					onUnhandledException: async (ex) => {
						await DisplayAlert("Unknown Error", "An unknown error occurred. Please try again.", "Ok");
					})) { return; }
					// The exam is removed from the local list only after the server call reports
					// success, so a failed delete leaves the displayed list unchanged.
					ListPerioExams.Remove(exam);
				});
			}
		}

	}
}
