/*
 * Selecting a menu item whose Tag is a pair of types creates a new view and view model from those
 * types and exposes them as Content and ViewModel. On appearing, the current child view model gets
 * this view model's action-sheet and alert delegates, and then its appearing command is awaited.
 */
using PritaVia.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class SettingsSecondaryVM : ViewModelBase, ISingleSelectionView<MenuItem>
    {
        public View Content {
            get => GetBindableProperty(() => Content, null);
            set => SetBindableProperty(() => Content, value);
        }
        public ViewModelBase ViewModel {
            get => GetBindableProperty(() => ViewModel, null);
            set => SetBindableProperty(() => ViewModel, value);
        }

        public MenuItem SelectedItem {
            get => GetBindableProperty(() => SelectedItem, null);
            set {
                SetBindableProperty(() => SelectedItem, value);

                // A null selection is still stored, but the previous Content and ViewModel stay in
                // place.
                if (value is null)
                    return;
                if (value.Tag is Tuple<Type, Type> tag) {
                    // If a type isn't a View or a ViewModelBase, the as cast gives null.
                    Content = Activator.CreateInstance(tag.Item1) as View;
                    ViewModel = Activator.CreateInstance(tag.Item2) as ViewModelBase;
                }
            }
        }

        public override async Task OnAppearing()
        {

            // The delegates are set before the appearing command runs, so any dialog it shows goes
            // through this view model.
            SetViewModelProps(ViewModel);
            if (!(ViewModel is null))
                await ViewModel.AppearingCommand.ExecuteAsync();
        }



        private void SetViewModelProps(ViewModelBase viewModel)
        {
            if (viewModel is null)
                return;

            viewModel.SetDisplayActionSheetAction(_displayActionSheetAction);
            viewModel.SetDisplayAlertAcceptFunc(_displayAlertAcceptFunc);
            viewModel.SetDisplayAlertFunc(_displayAlertFunc);
        }


    }
}
