using System;
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Patient
{
    public partial class MainMenuPage : PageBase
    {
        /// <summary>
        /// This is the outer page for the master detail view.
        /// </summary>
        /// <param name="onItemSelected">This action will close the menu when a menu item is selected</param>
        public MainMenuPage(Action onItemSelected)
        {
            InitializeComponent();

            // This only works if the XAML sets a MainMenuVM as BindingContext. With any other
            // context, picking an item does not close the menu.
            if (BindingContext is MainMenuVM viewModel)
            {
                viewModel.OnItemSelected = onItemSelected;
            }
        }
    }
}
