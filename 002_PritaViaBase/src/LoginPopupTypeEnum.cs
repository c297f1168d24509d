using Xamarin.Forms;

namespace PritaVia.Base
{
    /// <summary>
    /// None means no login popup should be shown.
    /// </summary>
    public enum LoginPopupTypeEnum
    {
        Login,
        PIN,
        CreatePin,
        None
    }
}
