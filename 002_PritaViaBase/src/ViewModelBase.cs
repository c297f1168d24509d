using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PritaVia.Base
{
	/// <summary>
	/// Base for screen view models. It covers the title text, errors, the loading popup, alerts and
	/// action sheets, permission checks and page lifecycle commands.
	/// </summary>
	public abstract class ViewModelBase : ExtendedBindableObject
	{
		/// <summary>
		/// The loading page forces you to wait X milliseconds to exit. This allows the user to actually see loading screens,
		/// even in the event that a page loads really quickly and the loading page then closes immediately.
		/// </summary>
		public static int TimeMinimumLengthLoadingMS = 750;

		///<summary>Runs the command that getCommand gives at the time of a tap on the view (the view's binding context can change after).</summary>
		public static void AddTapGestureRecogniser(View view, Func<IAsyncCommand> getCommand)
		{
			TapGestureRecognizer tap = new TapGestureRecognizer();
			tap.Tapped += async (sender, e) => await getCommand().ExecuteAsync();
			view.GestureRecognizers.Add(tap);
		}
		/// <summary>
		/// This is the deadline before which HideLoadingPage will not close the popup. Every
		/// ShowLoadingPage call moves it forward.
		/// </summary>
		DateTime _timeLoadingCanDissapear;

		protected CancellationTokenSource _cancellationTokenVM = new CancellationTokenSource();
		IGroupValidator _groupValidator;
		/// <summary>
		/// Show and hide are serialized through this lock, so only one loading popup exists at a
		/// time and a hide cannot interleave with a push.
		/// </summary>
		AsyncLock _lockLoadingPage = new AsyncLock(1, 1);

		/// <summary>
		/// The SettingsLoadingPage opened during long load time calls like search calls.
		/// </summary>
		LoadingPage _loadingPage = null;

		/// <summary>
		/// Header is the main title at the top of the page. It has a decent size by default.
		/// </summary>
		public virtual string Header { get => GetBindableProperty(() => Header, ""); set => SetBindableProperty(() => Header, value); }
		/// <summary>
		/// Help text appears at the top of the page and is a simple text view. It is minimal size.
		/// </summary>
		public string Help { get => GetBindableProperty(() => Help, ""); set => SetBindableProperty(() => Help, value); }
		/// <summary>
		/// Details is a block of text that can fill the page. It is designed as a 'read all this text' option, and is most commonly
		/// used to present text to the user for selection as a radio button/ clinical completeness field.
		/// </summary>
		public string Details { get => GetBindableProperty(() => Details, ""); set => SetBindableProperty(() => Details, value); }

		public virtual bool IsPortrait { get => GetBindableProperty(() => IsPortrait, true); set => SetBindableProperty(() => IsPortrait, value); }
		public virtual bool IsLandscape { get => GetBindableProperty(() => IsLandscape, true); set => SetBindableProperty(() => IsLandscape, value); }

		public bool IsRunningOnTablet { get => Device.Idiom == TargetIdiom.Tablet; }

		public bool HasAppeared { get; protected set; } = false;

		/// <summary>
		/// Used to show the platform's standard loading page set.
		/// </summary>
		public async Task ShowLoadingPage(string prompt = "Loading...")
		{
			await _lockLoadingPage.LockAsync(async () =>
			{
				// This resets the deadline even when the popup is reused. With the 750 ms default,
				// a show at 0 s and another at 0.5 s keep it open until at least 1.25 s.
				_timeLoadingCanDissapear = DateTime.Now.Add(TimeSpan.FromMilliseconds(TimeMinimumLengthLoadingMS));
				// A second show while open does not push another popup. It only replaces the
				// prompt.
				if (_loadingPage == null)
				{
					_loadingPage = new LoadingPage(prompt);
					await NavigationManager.Inst.PushPopupAsync(_loadingPage); _loadingPage.Focus();
				}
				else
				{ _loadingPage.GetViewModel<LoadingVM>().Prompt = prompt; }
			});
		}

		public async Task HideLoadingPage()
		{
			await _lockLoadingPage.LockAsync(async () =>
			{
				// A hide without a matching show does nothing.
				if (_loadingPage == null)
					return;

				var timeNow = DateTime.Now;
				// The delay runs while the lock is held, so a show queued behind it runs only
				// after the pop.
				if (timeNow < _timeLoadingCanDissapear)
				{ await Task.Delay(_timeLoadingCanDissapear.Subtract(timeNow)); }

				await NavigationManager.Inst.PopPopupAsync(_loadingPage);
				_loadingPage = null;
			});
		}


		/// <summary>
		/// The list of errors used in SetError.
		/// </summary>
		public List<string> Errors { get => GetBindableProperty(() => Errors, new List<string>()); set => SetBindableProperty(() => Errors, value); }

		/// <summary>
		/// Used to set errors to the header. Should use this most of the time where there is a general error applicable to the entire page
		/// vs having to send the error to it's own Error propery for each input field as a message.
		/// </summary>
		public void SetError(string error, object ex = null)
		{
			// Only one error is kept; each call replaces the previous one.
			Errors.Clear();
			Errors.Add(error);
			// The list is changed in place and the setter is never called, so the change must be
			// raised explicitly for bindings to refresh.
			RaisePropertyChanged(() => Errors);

			// The log is sent fire-and-forget; SetError neither waits for it nor sees its
			// failures.
			if (ex != null)
			{ _ = SendErrorLog(ex); }
		}

		async Task SendErrorLog(object ex)
		{
			_ = await VersionBridge.Inst.ExectueTask<string>(VersionBridge.Inst.MakeEServiceLogEntryFromException, JsonConvert.SerializeObject(ex));
		}

		protected Func<string, string, string, string[], Task<string>> _displayActionSheetAction = null;
		public void SetDisplayActionSheetAction(Func<string, string, string, string[], Task<string>> displayActionSheet)
		{ _displayActionSheetAction = displayActionSheet; }
		protected async Task<ActionSheetResult<T>> DisplayActionSheet<T>(string title, List<T> tags, Func<T, string> displayProperty = null, string delete = null, string cancel = "Cancel")
		{
			if (_displayActionSheetAction == null)
				throw new ApplicationException("Tried to call DisplayActionSheet without setting the action.");
			// Empty or null tags are allowed only when a delete option is offered.
			if (delete == null && tags.IsNullOrEmpty())
				throw new ApplicationException("Called DisplayActionSheet with no tags or Delete option.");

			// Buttons are keyed by display text. Tags with the same text collapse into one button,
			// and the later tag wins.
			var dictDisplayToTags = new Dictionary<string, T>();
			foreach (var tag in tags ?? new List<T>())
			{
				if (displayProperty == null)
				{ dictDisplayToTags[tag.ToString()] = tag; }
				else
				{ dictDisplayToTags[displayProperty(tag)] = tag; }
			}

			var result = await _displayActionSheetAction(title, cancel, delete, dictDisplayToTags.Keys.ToArray());
			// A null or empty result is treated as cancel.
			if (string.IsNullOrEmpty(result))
				result = cancel; // Android bug always returns null when no button pressed.

			// Cancel is checked before delete, and both before the tag lookup. A tag whose text
			// equals the cancel or delete label is reported as cancel or delete.
			if (result == cancel)
				return new ActionSheetResult<T> { IsCancelled = true, IsDeleted = false, Tag = default };
			else if (result == delete)
				return new ActionSheetResult<T> { IsCancelled = false, IsDeleted = true, Tag = default };
			return new ActionSheetResult<T> { IsCancelled = false, IsDeleted = false, Tag = dictDisplayToTags[result] };
		}

		protected Func<string, string, string, Task> _displayAlertFunc = null;
		protected Func<string, string, string, string, Task<bool>> _displayAlertAcceptFunc = null;
		public void SetDisplayAlertFunc(Func<string, string, string, Task> displayAlertFunc) { _displayAlertFunc = displayAlertFunc; }
		public void SetDisplayAlertAcceptFunc(Func<string, string, string, string, Task<bool>> displayAlertFunc)
		{ _displayAlertAcceptFunc = displayAlertFunc; }
		public Task DisplayAlert(string title, string message, string cancel)
		{
			if (_displayAlertFunc == null)
				throw new ApplicationException("Tried to call DisplayAlert without setting the action.");

			return _displayAlertFunc(title, message, cancel);
		}
		protected Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
		{
			if (_displayAlertAcceptFunc == null)
				throw new ApplicationException("Tried to call DisplayAlert (with accept) without setting the action.");

			return _displayAlertAcceptFunc(title, message, accept, cancel);
		}
		public Task<bool> DisplayYesNo(string title, string message) { return DisplayAlert(title, message, "Yes", "No"); }
		public Task<bool> DisplayOkCancel(string title, string message) { return DisplayAlert(title, message, "OK", "Cancel"); }
		protected Task<bool> DisplayContinueCancel(string title, string message) { return DisplayAlert(title, message, "Continue", "Cancel"); }
		protected Task<bool> DisplaySubmitCancel(string title, string message) { return DisplayAlert(title, message, "Submit", "Cancel"); }

		public async Task<bool> PermissionIsGranted<T>(bool doRequest = true, bool doPromptNotGranted = true) where T : Permissions.BasePermission, new()
		{
			bool isGranted = false;
			// Any exception from the check or the request is swallowed and leaves isGranted false.
			// A failure therefore reads as not granted.
			await ODException.SwallowAnyException(async () =>
			{
				var status = await Injection.Resolve<IPermissions>().CheckStatusAsync<T>();

				switch (status)
				{
					case PermissionStatus.Granted:
						isGranted = true;
						break;
					case PermissionStatus.Unknown:
					case PermissionStatus.Denied:
					case PermissionStatus.Disabled:
					case PermissionStatus.Restricted:
						// With doRequest false, every non-granted status returns false without
						// asking the user.
						if (doRequest)
						{
							status = await Injection.Resolve<IPermissions>().RequestAsync<T>();
							isGranted = (status == PermissionStatus.Granted);
						}
						break;
				}
			});

			// This prompt goes through DisplayAlert, which throws if no alert function was set.
			if ((!isGranted) && (doPromptNotGranted))
				await DisplayAlert("Attention", "The " + typeof(T).Name + " permission is not granted for use. Please grant this permission and try again.", "Close");

			return isGranted;
		}

		public IAsyncCommand AppearingCommand
		{
			get => SetCommandReentranceAllowAsync(() => AppearingCommand, async () =>
			{
				// Every appearance raises change notifications for all properties.
				RaisePropertyChangedAll();

				// HasAppeared is set before awaiting, so OnPagePushed runs once per instance. On
				// the first appearance it runs concurrently with OnAppearing.
				if (!HasAppeared)
				{
					HasAppeared = true;
					await Task.WhenAll(OnAppearing(), InvokeOnPagePushed());
				}
				else
					await OnAppearing();
			});
		}

		public virtual async Task OnAppearing()
		{
			SetPageAttribute(this);
			await OnAppearingExt();
		}
		public virtual async Task OnAppearingExt()
		{ }

		/// <summary>
		/// Very oudated page and button tracking method just sets the servers CurrentPageIndex to mark
		/// the latest opened page.
		/// </summary>
		public static void SetPageAttribute(ViewModelBase viewModelInitialized)
		{
			var xamAttribute = Attribute.GetCustomAttribute(viewModelInitialized.GetType(), typeof(XamPageAttribute)) as XamPageAttribute;
			if (xamAttribute == null)
				return;
			// Pages with index 11 are never reported.
			if (xamAttribute.PageIndex == 11)
				return;

			// Fire-and-forget, so appearing is not delayed by the server call.
			TaskEx.FireAndForget(VersionBridge.Inst.ExectueTask<bool>(VersionBridge.Inst.SetMobileAppDevicePage, JsonConvert.SerializeObject(xamAttribute.PageIndex)));
		}

		public IAsyncCommand LayoutChangedCommand
		{
			get => SetCommandReentranceAllowAsync(() => LayoutChangedCommand, async () =>
			{
			});
		}

		async Task InvokeOnPagePushed()
		{
			// Session tracking starts here and stops in InvokePagePopped, only for view model
			// types carrying IdleSessionTrackingAttribute.
			if (GetType().GetCustomAttribute<IdleSessionTrackingAttribute>() != null)
				IdleSessionManager.Inst.StartTrackSession();
			await OnPagePushed();
		}
		public virtual async Task OnPagePushed() { }

		public IAsyncCommand DisappearingCommand
		{
			get => SetCommandReentranceAllowAsync(() => DisappearingCommand, async () =>
			{
				await OnDisappearing();
			});
		}

		public virtual async Task OnDisappearing() { }

		public async Task InvokePagePopped()
		{
			if (GetType().GetCustomAttribute<IdleSessionTrackingAttribute>() != null)
				IdleSessionManager.Inst.StopTrackSession(false);
			await OnPagePopped();
		}
		public virtual async Task OnPagePopped() { }

		public virtual async Task OnTabPressed() { }


		public void SetGroupValidator(IGroupValidator groupValidation) { _groupValidator = groupValidation; }
		protected bool Validate()
		{
			// Validate requires a validator; ClearValidation below silently ignores a missing one.
			if (_groupValidator == null)
				throw new Exception("Did not call SetGroupValidator before calling Validate.");
			return _groupValidator.AllValid();
		}

		protected void ClearValidation() { _groupValidator?.ClearValidations(); }

		/// <summary>
		/// Used by NavigationManager to serialize a page for storage in the stack.
		/// Override if you want to not serialize some properties.
		/// </summary>
		public virtual string Serialize()
		{ return JsonConvert.SerializeObject(this, Formatting.Indented); }

		public virtual async Task HandleSignals()
		{
		}
	}

}
