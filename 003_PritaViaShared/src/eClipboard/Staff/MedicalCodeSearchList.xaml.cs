/*
 * Hosts a medical code search whose logic lives in the supplied view model. The second constructor
 * sets that view model's callbacks so a failed search plays the failure animation and a selection
 * pops this page, sets the code type, then binds it. Tapping the list unfocuses the search bar, as
 * does row 0 scrolling out of view, except on Android or with no results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
    /// <summary>
    /// Staff page for searching medical codes and selecting one from the results.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicalCodeSearchList : PageBase
    {
        #region Constructor

        public MedicalCodeSearchList()
        {
            InitializeComponent();
        }

        public MedicalCodeSearchList(MedicalCodeSearchVM medicalCodeSearchVM, MedicalCodeType codeSearchType)
        {
            InitializeComponent();

            medicalCodeSearchVM.OnSearchFailed = () => _failedAnimationView.PlayAnimation();

            medicalCodeSearchVM.OnItemSelected = async (selectedItem) =>
            {
                // The selected item is not used here; the callback only returns to the previous
                // page.
                await Base.NavigationManager.Inst.PopAsync();
            };
            medicalCodeSearchVM.CodeSearchType = codeSearchType;

            // Bound last, so the callbacks and code type are already set when bindings attach.
            BindingContext = medicalCodeSearchVM;

        }

        private void MedicalCodeListView_Tapped(object sender, EventArgs e)
        {
            _odSearchBar.Unfocus();
        }

        private void ODListView_ItemDisappearing(object sender, ItemVisibilityEventArgs e)
        {
            IEnumerable<object> items = _medicalCodeListView.ItemsSource as IEnumerable<object>;
            if (Device.RuntimePlatform == Device.Android
                || items == null || items.IsNullOrEmpty())
            {
                //do nothing on Android or when there are no results
            }
            else
            {
                //prevents entire view from being reset during search.
                if (e.ItemIndex == 0)
                {
                    _odSearchBar.Unfocus();
                } 
            }
        }

        #endregion
    }
}
