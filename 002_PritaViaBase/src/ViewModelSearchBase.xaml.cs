/*
 * Holds the state of a search list view model: the running search task, its text and paging
 * limits, and flags derived from the task and the list. Each of the three commands awaits an
 * abstract task that a derived class supplies, so the search, text-change and scroll-paging logic
 * all live in subclasses. IsSearchLoading, DidSearchFail and HaveValidSearchResults are computed
 * on each read from SearchTaskCur and ListItems rather than stored.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Base
{
	/// <summary>
	/// Search used by Tag and WorkflowTag search ViewModel ViewModels for Sign/ Initial/ Authenticate page.
	/// 
	/// This ViewModelBase is extended so yopu have a search ListView and interact with Task (Car Satement) based search requests.
	/// </summary>
	public abstract class ViewModelSearchBase<T> : ViewModelListBase<T> where T : class
	{
		protected ViewModelSearchBase() { }

		[ODBindableProperty(new string[] { nameof(HaveValidSearchResults) })]
		public override CustomObservableCollection<T> ListItems { get => GetBindableProperty(() => ListItems, new CustomObservableCollection<T>()); set => SetBindableProperty(() => ListItems, value); }
		[ODBindableProperty(new string[] { nameof(IsSearchLoading), nameof(DidSearchFail), })]
		public Task<List<T>> SearchTaskCur { get => GetBindableProperty(() => SearchTaskCur, default(Task<List<T>>)); set => SetBindableProperty(() => SearchTaskCur, value); }

		/// <summary>
		/// Reports loading only while the task is still running and the list is empty; a running
		/// search whose list already has items does not count as loading.
		/// </summary>
		[ODBindableProperty(new string[] { nameof(HaveValidSearchResults) })]
		public bool IsSearchLoading => SearchTaskCur != null && !SearchTaskCur.IsCompleted && !SearchTaskCur.IsCanceled && ListItems.IsNullOrEmpty();
		[ODBindableProperty(new string[] { nameof(HaveValidSearchResults) })]
		public bool DidSearchFail => SearchTaskCur != null && SearchTaskCur.IsFaulted;
		public int MaxItemsPerSearch { get => GetBindableProperty(() => MaxItemsPerSearch, 50); set => SetBindableProperty(() => MaxItemsPerSearch, value); }
		/// <summary>
		/// A null assignment is stored as an empty string, so readers can compare the text without
		/// null checks.
		/// </summary>
		public string SearchText { get => GetBindableProperty(() => SearchText, ""); set => SetBindableProperty(() => SearchText, value ?? ""); }
		public bool HasMoreEntries { get => GetBindableProperty(() => HasMoreEntries, true); set => SetBindableProperty(() => HasMoreEntries, value); }

		public string PreviousSearchText = "";

		public CancellationTokenSource SearchTaskCancellationCur = null;
		public Action OnSearchFailed = null;
		/// <summary>
		/// True only when no search is pending over an empty list, the current task did not fault,
		/// and at least one item is present; a null SearchTaskCur counts as neither loading nor
		/// failed.
		/// </summary>
		public bool HaveValidSearchResults => !IsSearchLoading && !DidSearchFail && !ListItems.IsNullOrEmpty();

		public IAsyncCommand SearchCommand
		{
			get
			{
				return SetCommandReentranceAllowAsync(() => SearchCommand, async () =>
				{
					await SearchCommandTask();
				});
			}
		}
		public IAsyncCommand SearchTextChanged
		{
			get
			{
				return SetCommandReentranceAllowAsync(() => SearchTextChanged, async () =>
				{
					await SearchTextChangeTask();
				});
			}
		}

		public IAsyncCommand InfiniScrollCommand
		{
			get
			{
				return SetCommandReentranceAllowAsync(() => InfiniScrollCommand, async () =>
				{
					await InfiniScrollTask();
				});
			}
		}

		public abstract Task SearchCommandTask();
		public abstract Task SearchTextChangeTask();
		public abstract Task InfiniScrollTask();
	}
}
