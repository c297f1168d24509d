/*
 * Hosts a swappable child view and view model chosen by the selected menu item, whose Tag supplies
 * the two types to create. On appearing, it hands its dialog delegates to the current child view
 * model and runs that child's appearing command.
 */
using System;
using System.Threading.Tasks;

using PritaVia.Base;
using PritaVia;
using WeldaNex;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class SettingsSecondaryVM : ViewModelBase,
		ISingleSelectionView<MenuItem>
	{
		public View Content { get { return GetBindableProperty(() => Content, default(View)); } set {SetBindableProperty(() => Content, value);} }

		public ViewModelBase ViewModel { get { return GetBindableProperty(() => ViewModel, default(ViewModelBase)); } set {SetBindableProperty(() => ViewModel, value);} }

		public MenuItem SelectedItem { get { return GetBindableProperty(() => SelectedItem, default(MenuItem)); } set {
			SetBindableProperty(() => SelectedItem, value);
			// Only a Tag of Tuple<Type,Type> swaps content; a null item or another Tag leaves
			// Content and ViewModel unchanged. A type that is not a View or ViewModelBase yields
			// null.
			if(value != null && value.Tag is Tuple<Type,Type> content)
			{
				Content = Activator.CreateInstance(content.Item1) as View;
				ViewModel = Activator.CreateInstance(content.Item2) as ViewModelBase;
			}
		} }
	

		public override async Task OnAppearing()
		{
			// A child created by selection receives the dialog delegates only here, not in the
			// SelectedItem setter.
			SetViewModelProps(ViewModel);
			if(ViewModel != null)
			{
				await ViewModel.AppearingCommand.ExecuteAsync();
			}
		}

		private void SetViewModelProps(ViewModelBase viewModel)
		{
			if (viewModel == null) return;
			viewModel.SetDisplayActionSheetAction(_displayActionSheetAction);
			viewModel.SetDisplayAlertAcceptFunc(_displayAlertAcceptFunc);
			viewModel.SetDisplayAlertFunc(_displayAlertFunc);
		}
	}
}
