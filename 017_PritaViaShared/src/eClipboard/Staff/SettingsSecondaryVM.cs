/*
 * Shows the settings page for the chosen menu item. Selecting an item whose Tag is a Tuple<Type,
 * Type> creates a view from the first type and a view model from the second, and exposes both as
 * bindable properties. On appearing, the current view model gets this object's alert and
 * action-sheet delegates and then runs its appearing command.
 */
using System;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.Pages.Common;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
	public class SettingsSecondaryVM : ViewModelBase, ISingleSelectionView<MenuItem>
	{
		public View Content
		{
			get => GetBindableProperty<View>(() => Content);
			set => SetBindableProperty<View>(() => Content, value);
		}

		public ViewModelBase ViewModel
		{
			get => GetBindableProperty<ViewModelBase>(() => ViewModel);
			set => SetBindableProperty<ViewModelBase>(() => ViewModel, value);
		}

		public MenuItem SelectedItem
		{
			get => GetBindableProperty<MenuItem>(() => SelectedItem);
			set
			{
				// The selection is stored before the tag check, so a null item or a non-tuple tag
				// still changes SelectedItem but keeps the previous Content and ViewModel.
				SetBindableProperty<MenuItem>(() => SelectedItem, value);
				if (value != null)
				{
					if (value.Tag is Tuple<Type, Type> type)
					{
						// Activator needs a public parameterless constructor; "as" turns a type of
						// the wrong kind into null instead of throwing.
						Content = Activator.CreateInstance(type.Item1) as View;
						ViewModel = Activator.CreateInstance(type.Item2) as ViewModelBase;
					}
				}
			}
		}

        public override async Task OnAppearing()
        {
			// The delegates are passed only here, not on selection, so a view model picked later
			// gets them at the next OnAppearing.
			SetViewModelProps(ViewModel);
			if(ViewModel != null)
				await ViewModel.AppearingCommand.ExecuteAsync();
		}


		private void SetViewModelProps(ViewModelBase viewModel)
        {
			if (viewModel == null)
				return;
			viewModel.SetDisplayActionSheetAction(_displayActionSheetAction);
			viewModel.SetDisplayAlertAcceptFunc(_displayAlertAcceptFunc);
			viewModel.SetDisplayAlertFunc(_displayAlertFunc);
		}
    }
}
