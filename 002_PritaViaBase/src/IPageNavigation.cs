/*
 * Web-injected navigation contract exposing a settable main page and async push and pop pairs for
 * popups, modal pages and regular pages.
 */
using Rg.Plugins.Popup.Pages;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Base
{
    public interface IPageNavigation : IInjectionWeb
    {
        Page MainPage
        {
            get;
            set;
        }

        Task PushPopupage(PopupPage page);
        /// <summary>
        /// The popup argument is optional and defaults to null.
        /// </summary>
        Task PopPopupPage(PopupPage page = null);
        Task PushModalPage(Page page);
        Task PopModalPage(Page page);
        Task PushPage(Page page);
        Task PopPage(Page page);
    }
}
