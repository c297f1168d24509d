using PritaVia.Base;
using PritaVia.Shared.eClipboard.Pat;
using RenneRen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PritaVia.Shared.eClipboard.Staff
{
	/// <summary>
	/// This view model is tied to the PerioExamList page.
	/// </summary>
	[XamPage(XamPage.PerioExamList, false)]
	public class PerioExamListVM : ViewModelBase
	{
		public PatientX Patient { get => GetBindableProperty(() => Patient, default(PatientX)); set => SetBindableProperty(() => Patient, value); }

		/// <summary>
		/// The perio exams to bind to the ListView.
		/// Must initialize the list in order for ListView to show up and for exams to be added.
		/// </summary>
		public CustomObservableCollection<PerioExamX> ListPerioExams { get => GetBindableProperty(() => ListPerioExams, default(CustomObservableCollection<PerioExamX>)); set => SetBindableProperty(() => ListPerioExams, value); }

		public bool IsLoaded { get => GetBindableProperty(() => IsLoaded, default(bool)); set => SetBindableProperty(() => IsLoaded, value); }

		public string PerioExamsTitle { get => "Perio Exams: " + Patient.DisplayFirstName; }

		/// <summary>
		/// Allows non-tablet computers to use the service to use the add exam command.
		/// If 0 then the service will require a valid token and use the staff user associated with it.
		/// </summary>
		long _eClipboardUserNumOverride { get; set; } = 0;

		/// <summary>
		/// Passing 0 for eClipboardUserNumOverride keeps the default token-based staff user.
		/// </summary>
		public PerioExamListVM(PatientX patient, long eClipboardUserNumOverride = 0)
		{
			// Patient must be non-null because PerioExamsTitle and the commands read its members
			// without a null check.
			if (patient == null)
			{
				throw new ApplicationException("Passed a null PatientX in PerioExamListVM.");
			}
			Patient = patient;
			_eClipboardUserNumOverride = eClipboardUserNumOverride;
		}

		public async override Task OnPagePushed()
		{
			List<PerioExamX> listExams = null;
			await ConnectionManager.Inst.RunWebMethod(
				async () => listExams = await Injection.Resolve<IPerio>().GetPerioExamsForPatient(Patient?.PatNum ?? 0),
				async web => await DisplayAlert("Connection Error", "Could not establish a connection. Please reload and try again.", "Ok"),
				async xam => await DisplayAlert("Error", xam.Message, "Ok"),
				async ex => await DisplayAlert("Unknown Error", "An unknown error occurred. Please try again.", "Ok"),
				isAsync: true);
			// IsLoaded is set even when the load failed, so the commands are unblocked once the
			// request has finished, whatever its outcome.
			IsLoaded = true;
			if (listExams != null)
			{
				// The list is only created when the load returned data, so after a failed load
				// ListPerioExams stays null while IsLoaded is true.
				ListPerioExams = new CustomObservableCollection<PerioExamX>(listExams.OrderByDescending(x => x.ExamDate));
			}
		}

		/// <summary>
		/// Command that will create a new exam and add it to the list.
		/// </summary>
		public IAsyncCommand NewExamCommand => SetCommandReentranceBlockAsync(() => NewExamCommand, async () =>
		{
			if (!IsLoaded)
			{
				return;//Don't allow them to interact with the list view until it's done loading.
			}
			PerioExamX exam = null;
			if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Creating exam...",
				async () => exam = await Injection.Resolve<IPerio>().CreateNewExam(Patient.PatNum, _eClipboardUserNumOverride),
				async web => await DisplayAlert("Connection Error", "Could not establish a connection. Please try again.", "Ok"),
				async xam => await DisplayAlert("Error", xam.Message, "Ok"),
				async ex => await DisplayAlert("Unknown Error", "An unknown error occurred. Please try again.", "Ok"),
				isAsync: true))
			{
				return;
			}
			if (exam != null)
			{
				// Inserting at index 0 keeps the newest-first order set in OnPagePushed only when
				// the new exam's date is the latest; the list is not re-sorted here.
				if (ListPerioExams == null)
				{
					ListPerioExams = new CustomObservableCollection<PerioExamX>(new List<PerioExamX>());
				}
				ListPerioExams.Insert(0, exam);//Insert new perio exams at the very top since that's usually the most recent date.
				// Opening the new exam right away means the user goes straight from creating to
				// editing; this runs inside the reentrance-blocked create command.
				await EditExamCommand.ExecuteAsync(exam);//Go ahead and push the new exam to the edit page.
			}
		});

		/// <summary>
		/// Command that will display a form with information of the perio exam that was passed in.
		/// </summary>
		public IAsyncCommand<PerioExamX> EditExamCommand => SetCommandReentranceBlockAsync<PerioExamX>(() => EditExamCommand, async (exam) =>
		{
			// A null exam is ignored instead of reaching exam.PerioExamNum below.
			if (exam == null || !IsLoaded)
			{
				return;//Don't allow them to interact with the list view until it's done loading.
			}
			List<PerioMeasureX> listMeasurements = null;
			try
			{
				await ShowLoadingPage("Loading perio exam...");
				if (!await ConnectionManager.Inst.RunWebMethod(
					async () => listMeasurements = await Injection.Resolve<IPerio>().GetMeasurementsForExam(exam.PerioExamNum),
					async web => await DisplayAlert("Connection Error", "Could not establish a connection. Please try again.", "Ok"),
					async xam => await DisplayAlert("Error", xam.Message, "Ok"),
					async ex => await DisplayAlert("Unknown Error", "An unknown error occurred. Please try again.", "Ok"),
					isAsync: true))
				{
					return;
				}

				await NavigationManager.Inst.PushAsync(new PerioExamEditPage(Patient, exam, listMeasurements), false);
			}
			finally
			{
				// The finally hides the loading page on every path, including the early return
				// after a failed measurements request and any exception from the push.
				await HideLoadingPage();
			}
		});

		/// <summary>
		/// Command that will delete the perio exam. Displays a prompt 'Are you sure you want to delete?'.
		/// If yes it is removed from the ListView as well.
		/// </summary>
		public IAsyncCommand<PerioExamX> DeleteExamCommand => SetCommandReentranceBlockAsync<PerioExamX>(() => DeleteExamCommand, async (exam) =>
		{
			if (exam == null || !IsLoaded)
			{
				return;//Don't allow them to interact with the list view until it's done loading.
			}
			if (!await DisplayYesNo("Delete Exam?", "Are you sure you want to delete this exam?"))
			{
				return;
			}
			// A false result means an alert has already been shown, so the command just stops.
			if (!await ConnectionManager.Inst.RunWebMethodShowLoading(this, "Deleting Exam...",
				async () => await Injection.Resolve<IPerio>().DeleteExam(exam.PerioExamNum, _eClipboardUserNumOverride),
				async web => await DisplayAlert("Connection Error", "Could not establish a connection. Please try again.", "Ok"),
				async xam => await DisplayAlert("Error", xam.Message, "Ok"),
				async ex => await DisplayAlert("Unknown Error", "An unknown error occurred. Please try again.", "Ok"),
				isAsync: true))
			{
				return;
			}
			// The exam is removed from the list only after the server call reports success, so a
			// failed delete leaves it visible.
			ListPerioExams.Remove(exam);
		});
	}
}
