/*
 * Builds a master-detail page whose master is a MainMenuPage, routes the view model's dialog hooks
 * to this page's own alerts and action sheet, and registers the page with the NavigationManager
 * singleton, giving it an empty initial detail page.
 */
using PritaVia.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    public partial class MasterPage : MasterDetailPage
    {
        public MasterPage()
		{
			InitializeComponent();
			// The callback handed to MainMenuPage hides the master pane by setting IsPresented to
			// false.
			Master = new MainMenuPage(() => IsPresented = false);
            // Had to bind DisplayAlert, DisplayAlertAccept, and DisplayActionSheet for MasterPage
            if( BindingContext is ViewModelBase viewModelInstance )
            {
                // These hooks are set only when the BindingContext is already a ViewModelBase
                // after InitializeComponent; otherwise the view model gets no dialog callbacks.
                viewModelInstance.SetDisplayActionSheetAction( (title, cancel, destruction, extraButtons) => 
                    DisplayActionSheet( title, cancel, destruction, extraButtons ) );
                viewModelInstance.SetDisplayAlertFunc( async (title, message, cancel ) => 
                    await DisplayAlert( title, message, cancel ) );
                viewModelInstance.SetDisplayAlertAcceptFunc( async (title, message, accept, cancel ) => 
                    await DisplayAlert( title, message, accept, cancel ) );
            }
            // The page is registered first, then gets an EmptyContentPage as its starting detail.
            NavigationManager.Inst.SetMasterDetail( this );
            NavigationManager.Inst.SetDetailPage( new EmptyContentPage( new ContentViewBase() ) );
		}
    }
}
