/*
 * Gives a page for a list of T1 items and opens a second page for a chosen item. The result of
 * opening that page is awaited as a bool. Alerts and action sheets are shown through the same
 * controller.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Base
{
    public interface ISplitPageController<T1>
    {
        Page GetPrimaryPage(
            Func<T1, Task> onItemSelected = null
            , bool forceSinglePage = false
        );

        Task<bool> OpenSecondaryPage(
            T1 selectedItem
            , bool forceSinglePage = false
        );

        /// <summary>
        /// These three dialog signatures match those on Xamarin.Forms Page.
        /// </summary>
        Task<string> DisplayActionSheet(string title, string cancel, string destruction, string[] extraButtons);
        Task DisplayAlert(string title, string message, string cancel);
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
    }
}
