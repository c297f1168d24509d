/*
 * Backs a popup that shows a web source with an optional reload button, label and checkbox; the
 * constructor sets these once, and Result stays Cancel unless the OK command runs.
 */
using System;
using Xamarin.Forms;

namespace PritaVia.Base
{
	public class WebViewPopupVM : ViewModelBase
	{
		public Action OnReload;
		public string Source { get => GetBindableProperty(() => Source, default(string)); set => SetBindableProperty(() => Source, value); }
		public bool IsReloadVisible { get => GetBindableProperty(() => IsReloadVisible, false); set => SetBindableProperty(() => IsReloadVisible, value); }
		public string LabelText { get => GetBindableProperty(() => LabelText, default(string)); set => SetBindableProperty(() => LabelText, value); }
		public bool IsLabelVisible { get => GetBindableProperty(() => IsLabelVisible, false); set => SetBindableProperty(() => IsLabelVisible, value); }
		public bool IsCheckboxVisible { get => GetBindableProperty(() => IsCheckboxVisible, true); set => SetBindableProperty(() => IsCheckboxVisible, value); }
		public bool CheckboxIsChecked { get => GetBindableProperty(() => CheckboxIsChecked, false); set => SetBindableProperty(() => CheckboxIsChecked, value); }

		/// <summary>
		/// OkCommand is the only place that sets Ok, so a caller reading Result after the popup
		/// closes any other way sees Cancel.
		/// </summary>
		public MessageBoxResult Result = MessageBoxResult.Cancel;

		public WebViewPopupVM(string path, bool hasReloadButton = false, string labelText = "", bool hasCheckbox = false) : base()
		{
			Source = path;
			IsReloadVisible = hasReloadButton;
			LabelText = labelText;
			// The label is shown only when text was given; a null or empty labelText hides it.
			IsLabelVisible = !labelText.IsNullOrEmpty();
			IsCheckboxVisible = hasCheckbox;
		}

		public IAsyncCommand OkCommand
		{
			get => SetCommandReentranceBlockAsync(() => OkCommand, async () =>
			{
				Result = MessageBoxResult.Ok;
				await NavigationManager.Inst.PopPopupAsync();
			});
		}

		public IAsyncCommand ReloadCommand
		{
			get => SetCommandReentranceBlockAsync(() => ReloadCommand, async () =>
			{
				// Reload does nothing unless a caller has assigned OnReload.
				OnReload?.Invoke();
			});
		}
	}
}
