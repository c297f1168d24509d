/*
 * Derives from the Xamarin.Forms WebView; its constructor body is empty.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base
{
    public partial class ODWebView : WebView
    {
        public ODWebView()
        {
        }
    }
}
