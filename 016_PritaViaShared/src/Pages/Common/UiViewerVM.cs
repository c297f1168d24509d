/*
 * A demo view model whose bindable properties and commands drive the standard UI controls. Initial
 * values come from the fields at the top. Some properties key their getter and setter on a field
 * expression, while others key on their own name and use a field only as the starting value.
 * SelectedOption keeps the index of the last matched choice, so its default follows that choice.
 * Both search bar commands have empty bodies.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using PritaVia.Shared.Pages.Common;
using PritaVia.Base;
using PritaViaPermissions = WeldaNex.PritaViaPermissions;

namespace PritaVia.Shared.Pages.Common
{
	/// <summary>
	/// A class that is used to display the standard UI Components.
	/// </summary>
	[XamPage(PritaViaPermissions.UiViewer, false)]
	public class UiViewerVM:ViewModelBase
	{
		#region Variables
		private DateTime ODDatePickerDateTime = DateTime.Now;
		public string ODEditorTextLocal = "Multi-Line Text";
		public string ODEntryTextLocal = "Text";
		List<string> errorsLocal = new List<string>();
		bool isLoadingLocal = true;
		int indexOptions = 1;
		public string SearchText = "Search";
		#endregion Variables
		#region Bindable Properties
		/// <summary>
		/// The getter and setter both key on the ODDatePickerDateTime field expression, which
		/// starts at the current time.
		/// </summary>
		public DateTime DatePickerDate { get => GetBindableProperty(() => ODDatePickerDateTime); set => SetBindableProperty(() => ODDatePickerDateTime, value); }
		public string ODEditorText { get => GetBindableProperty(() => ODEditorTextLocal); set => SetBindableProperty(() => ODEditorTextLocal, value); }
		/// <summary>
		/// The getter and setter both use the ODEntryText slot, starting from ODEntryTextLocal.
		/// </summary>
		public string ODEntryText { get => GetBindableProperty(() => ODEntryText,ODEntryTextLocal); set => SetBindableProperty(() => ODEntryText, value); }
		/// <summary>
		/// Errors and IsLoadingModule likewise key on their backing fields, starting from an empty
		/// list and true.
		/// </summary>
		public List<String> Errors { get => GetBindableProperty(() => errorsLocal); set => SetBindableProperty(() => errorsLocal, value); }
		public bool IsLoadingModule { get => GetBindableProperty(() => isLoadingLocal); set => SetBindableProperty(() => isLoadingLocal, value); }
		public List<String> ListOptions
		{
			get => GetBindableProperty(() => ListOptions, new List<string> { "Option 1", "Option 2", "Option 3" });
			set => SetBindableProperty(() => ListOptions, value);
		}
		public string SelectedOption
		{
			// The default is the option at indexOptions, which starts at 1, giving "Option 2".
			get => GetBindableProperty(() => SelectedOption, ListOptions[indexOptions]);
			set
			{
				// A value not found in ListOptions leaves indexOptions unchanged but is still
				// stored; "Option 3" sets the index to 2.
				int index = ListOptions.FindIndex(x => x == value);
				if (index >= 0)
				{
					indexOptions = index;
				}
				SetBindableProperty(() => SelectedOption, value);
			}
		}
		/// <summary>
		/// The getter and setter both use the ODSearchBarText slot, starting from SearchText.
		/// </summary>
		public string ODSearchBarText { get => GetBindableProperty(() => ODSearchBarText, SearchText); set => SetBindableProperty(() => ODSearchBarText, value); }
		#endregion Bindable Properties
		#region Commands
		/// <summary>
		/// Blocks reentrance while the search-mode input box is open.
		/// </summary>
		public IAsyncCommand ButtonViewCommand => SetCommandReentranceBlockAsync(() => ButtonViewCommand, async()=> 
		{
			await NavigationManager.Inst.ShowInputBox($"This is a command", InputBoxMode.SearchBox);
		});
		/// <summary>
		/// These commands allow reentrance and currently do nothing.
		/// </summary>
		public IAsyncCommand ODSearchBarCommand => SetCommandReentranceAllowAsync(() => ODSearchBarCommand, async () =>
		{
		});
		public IAsyncCommand ODSearchBarChangedCommand => SetCommandReentranceAllowAsync(() => ODSearchBarChangedCommand, async () =>
		{
		});
		#endregion
	}
}
