/*
 * View model for a staff page that lists one patient's exam sheets and shows the first sheet's
 * PDF. Refresh loads the sheets for PatNum between dateStart and dateEnd, downloads the first
 * sheet's PDF as base64, saves it to the temp directory and stores that path on the sheet. The
 * options popup leads to a date-range filter modal, after which the list reloads, or to an add
 * modal, whose new sheet is merged in through PassExamSheetToVM. PassExamSheetToVM and
 * RemoveExamSheetFromVM change ListSheets only while the exam sheet page is open. SetSelectedItem
 * and OnPagePushed share PageAlreadyPushed, so a selection made before the page is pushed is not
 * replaced by a second load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CodeBase;
using PritaVia.Base;
using PritaVia.Base.Pages;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using RenneRen;
using Xamarin.Forms;
namespace PritaVia.Shared.eClipboard.Staff
{
	/// <summary>
	/// VM for ExamSheetListPage
	/// </summary>
	[XamPage(11,false)]
	public class ExamSheetListVM : ViewModelListBase<SheetX>
	{
		public CustomObservableCollection<SheetX> ListSheets
		{
			get => GetBindableProperty(() => ListSheets,null);
			set => SetBindableProperty(() => ListSheets,value);
		}


		/// <summary>
		/// Each popup item points at another command on this class, and each of those commands pops
		/// this popup before opening its modal.
		/// </summary>
		public IAsyncCommand MoreOptionsCommand => SetCommandReentranceBlockAsync(() => MoreOptionsCommand, async () =>
		{
			MoreOptionsPopupPage popupPage = new MoreOptionsPopupPage();
			popupPage.Heading = "Options";
			popupPage.ActionItems = new List<MoreOptionsActionItems>
			{
				new MoreOptionsActionItems
				{
					ActionText = "Add Exam Sheet",
					ActionCommand = MoreOptionsAddExamCommand
				},
				new MoreOptionsActionItems
				{
					ActionText = "Edit Date Range",
					ActionCommand = MoreOptionsDateTimeCommand
				}
			};
			await NavigationManager.Inst.PushPopupAsync(popupPage, false);
		});


		public IAsyncCommand MoreOptionsDateTimeCommand => SetCommandReentranceBlockAsync(() => MoreOptionsDateTimeCommand, async () => 
		{
			await NavigationManager.Inst.PopPopupAsync();
			ExamSheetFilterVM vm = new ExamSheetFilterVM();
			// The filter starts from the current range, and whatever range the filter view model
			// holds once the awaited push returns is copied back before reloading.
			vm.DateTimeStart = dateStart;
			vm.DateTimeEnd = dateEnd;
			await NavigationManager.Inst.PushModalAsync(new ExamSheetFilterPage(vm),true);
			dateStart = vm.DateTimeStart;
			dateEnd = vm.DateTimeEnd;
			await Refresh();
		});


		public IAsyncCommand MoreOptionsAddExamCommand => SetCommandReentranceBlockAsync(() => MoreOptionsAddExamCommand,async () => 
		{
			await NavigationManager.Inst.PopPopupAsync();
			ExamSheetAddVM vm = new ExamSheetAddVM();
			vm.PatNum = PatNum;
			await NavigationManager.Inst.PushModalAsync(new ExamSheetAddPage(vm),true);
			// SheetXNew may be null if nothing was added, and PassExamSheetToVM ignores null
			// sheets and zero SheetNums; passing true makes a new sheet selected.
			await PassExamSheetToVM(vm.SheetXNew, true);
		});


		/// <summary>
		/// The default range runs from midnight on the first of the current month up to now; on the
		/// 17th, for example, it covers the 1st through the current time on the 17th.
		/// </summary>
		public DateTime dateStart = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
		public DateTime dateEnd = DateTime.Now;
		/// <summary>
		/// The patient is read from the cache once, when the view model is created.
		/// </summary>
		public long PatNum = PreferenceXamCache.Inst.CurPatNum;

		//Other

		private async Task Refresh()
		{
			ListSheets?.Clear();
			await ShowLoadingPage("Getting Exam Sheets...");
			// Clearing Temp removes the PDFs that earlier loads saved there.
			await StorageManager.ClearDirectory(DirectoryType.Temp);
			await ConnectionManager.Inst.RunWebMethod(async () =>
			{
				List<SheetX> sheetList = await Injection.Resolve<IExamSheet>().GetExamSheetsForPatient(PatNum, dateStart, dateEnd);
				ListSheets = new CustomObservableCollection<SheetX>(sheetList);
			}, async (webEx) =>
			{
				await DisplayAlert("Error", "A connection error occurred while getting the patient's exam sheets. Make sure your device is connected to the Internet.", "OK");
			}, async (xamEx) =>
			{
				await DisplayAlert("Error", xamEx.Message, "OK");
			}, async (ex) =>
			{
				await DisplayAlert("Error", "An unknown error occurred while getting the patient's exam sheets.", "OK");
			});
			// An empty or failed load stops here, because the PDF step below reads ListSheets[0]
			// and needs at least one sheet.
			if (ListSheets.IsNullOrEmpty())
			{
				await HideLoadingPage();
				Injection.Resolve<IToast>().ShowToastError("The selected patient has no associated exam sheets.");
				return;
			}
			// Only the first sheet's PDF is fetched, and if that fetch yields nothing, LocalPath
			// is still set to the empty string.
			string localPath = "";
			string rawBase64 = "";
			await ConnectionManager.Inst.RunWebMethod(async () =>
			{
				rawBase64 = await Injection.Resolve<ICheckinStart>().GetPdfForSheet(ListSheets[0].SheetNum);
			}, async (webEx) =>
			{
				await DisplayAlert("Error", "A connection error occurred while getting the PDF for the patient's exam sheets. Make sure your device is connected to the Internet.", "OK");
			}, async (xamEx) =>
			{
				await DisplayAlert("Error", xamEx.Message, "OK");
			}, async (ex) =>
			{
				await DisplayAlert("Error", "An unknown error occurred while getting the PDF for the patient's exam sheets.", "OK");
			});
			if (rawBase64.IsNullOrEmpty())
			{
				Injection.Resolve<IToast>().ShowToastError("The selected exam's PDF couldn't be loaded.");
			}
			else
			{
				localPath = await StorageManager.TrySavePdfAsync(ListSheets[0].Description, Convert.FromBase64String(rawBase64), DirectoryType.Temp);
			}
			ListSheets[0].LocalPath = localPath;
			// On phones nothing is auto-selected.
			if (Xamarin.Forms.Device.Idiom != Xamarin.Forms.TargetIdiom.Phone)
			{
				SelectedItem = ListSheets[0];
			}

			await HideLoadingPage();
		}

		public async Task PassExamSheetToVM(SheetX sheet, bool doSelect = false)
		{
			// Nothing changes unless the exam sheet page is open and the sheet has a nonzero
			// SheetNum.
			if ((ViewManager.ExamSheetVC.IsOpen(out var _, out var _)	//If the Exam Sheet page IS open
			&& sheet != null			                                //And the passed in sheet ISN'T null
			&& sheet.SheetNum != 0
			))//And the Sheet Num isn't invalid...
			{
				if (ListSheets == null)
				{
					ListSheets = new CustomObservableCollection<SheetX>(new List<SheetX>());
				}
				//Get the matching sheet
				SheetX existingSheet = ListSheets.FirstOrDefault(x => x.SheetNum == sheet.SheetNum);
				//If we find a match, remove it
				if (existingSheet != null)
				{
					// A sheet with the same SheetNum is replaced, so an updated sheet moves to the
					// end of the list.
					ListSheets.Remove(existingSheet);
				}

				ListSheets.Add(sheet);
				//Select it
				if (existingSheet != null || doSelect)
				{
					SelectedItem = sheet;
				}
			}
		}

		public async Task RemoveExamSheetFromVM(SheetX sheet)
		{
			if ((ViewManager.ExamSheetVC.IsOpen(out var _, out var _)	//If the Exam Sheet page IS open
			&& sheet != null			                                //And the passed in sheet ISN'T null
			&& sheet.SheetNum != 0                                      //And the Sheet Num isn't invalid...
			&& ListSheets != null
			))
			{
				//Get the matching sheet
				SheetX existingSheet = ListSheets.FirstOrDefault(x => x.SheetNum == sheet.SheetNum);
				//If we find a match, remove it
				if (existingSheet != null)
				{
					ListSheets.Remove(existingSheet);
				}
				// After a removal, the selection falls back to the first remaining sheet, or to
				// null when the list is empty.
				SelectedItem = ListSheets.Count > 0 ? ListSheets[0] : null;
			}
		}

		public async Task<bool> SetSelectedItem(long sheetNum)
		{
			// Non-positive sheet numbers are rejected before any load happens.
			if (sheetNum < 1)
			{
				return false;
			}
			if (ListSheets == null || ListSheets.Count < 1)
			{
				// The flag is set before loading so that OnPagePushed will not run Refresh a
				// second time.
				PageAlreadyPushed = true;
				await Refresh();
			}
			SheetX foundSheet = ListSheets?.FirstOrDefault(x => x.SheetNum == sheetNum);
			if (foundSheet == null)
			{
				return false;
			}
			SelectedItem = foundSheet;
			// Assigns true and returns it.
			return PageAlreadyPushed = true;
		}

		/// <summary>
		/// Set by SetSelectedItem, and OnPagePushed skips loading while it is true.
		/// </summary>
		public bool PageAlreadyPushed = false;

		public override async Task OnPagePushed()
		{
			if (PageAlreadyPushed)
			{
				//The selected item was already set
				return;
			}
			// A non-positive patient number shows a toast and skips loading.
			if (PatNum <= 0)
			{
				Injection.Resolve<IToast>().ShowToastError("There is an issue with the patient you've selected. Please try again.");
				return;
			}
			await Refresh();
		}

		public override async Task OnPagePopped()
		{
			// Popping the page deletes the temp PDFs saved by Refresh.
			await StorageManager.ClearDirectory(DirectoryType.Temp);
		}
	}
}
