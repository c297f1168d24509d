/*
 * Builds a settings menu and turns a selected entry into a live page. SettingsVM fills its list
 * with menu items, each tagged with a pair of types: a page and its view model. When
 * SettingsSecondaryVM receives a selected item, it creates one instance of each type and exposes
 * them as Content and ViewModel. When it appears, it hands its dialog delegates to the current
 * child view model and then runs that child's appearing command.
 */
using PritaVia.Base;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using RenneRen.Extensions;

namespace PritaVia.Shared.eClipboard.Staff
{
    public class SettingsSecondaryVM : ViewModelBase, ISingleSelectionView<MenuItem>
    {
        public View Content { get => GetBindableProperty(() => Content, default(View)); set => SetBindableProperty(() => Content, value); }
        public ViewModelBase ViewModel { get => GetBindableProperty(() => ViewModel, default(ViewModelBase)); set => SetBindableProperty(() => ViewModel, value); }

        public MenuItem SelectedItem
        {
            get => GetBindableProperty(() => SelectedItem, default(MenuItem));
            set
            {
                SetBindableProperty(() => SelectedItem, value);
                if (value != null)
                {
                    // A null selection, or a Tag that is not a Tuple<Type, Type>, leaves the
                    // previous Content and ViewModel in place.
                    if (value.Tag is Tuple<Type, Type> tuple)
                    {
                        // Each type needs a public parameterless constructor or CreateInstance
                        // throws; a type that is not a View or ViewModelBase becomes null through
                        // "as".
                        Content = Activator.CreateInstance(tuple.Item1) as View;
                        ViewModel = Activator.CreateInstance(tuple.Item2) as ViewModelBase;
                    }
                }
            }
        }

        public override async Task OnAppearing()
        {
            // The delegates are set before the child's appearing command runs, so the child can
            // already show alerts and action sheets while it appears.
            SetViewModelProps(ViewModel);
            if (ViewModel != null) await ViewModel.AppearingCommand.ExecuteAsync();
        }

        private void SetViewModelProps(ViewModelBase viewModel)
        {
            if (viewModel == null) return;
            viewModel.SetDisplayActionSheetAction(_displayActionSheetAction);
            viewModel.SetDisplayAlertAcceptFunc(_displayAlertAcceptFunc);
            viewModel.SetDisplayAlertFunc(_displayAlertFunc);
        }
    }

    [XamPage(2, false)]
    public class SettingsVM : ViewModelListBase<MenuItem>
    {
        public SettingsVM()
        {
            ListItems = new CustomObservableCollection<MenuItem>();
            // Item1 must be the page type and Item2 its view model, since SettingsSecondaryVM
            // reads them by position. SettingsMenu.Perio gets no entry here.
            ListItems.Add(new MenuItem { Title = SettingsMenu.Security.GetDescription(), IconSource = "PritaVia.Base.Resources.lock_solid.svg", Tag = Tuple.Create<Type, Type>(typeof(Pages.Common.SecuritySettings), typeof(Pages.Common.SecuritySettingsVM)) });
            ListItems.Add(new MenuItem { Title = SettingsMenu.SMS.GetDescription(), IconSource = "PritaVia.Base.Resources.message_regular.svg", Tag = Tuple.Create<Type, Type>(typeof(SmsSettings), typeof(SmsSettingsVM)) });
        }
    }
}
