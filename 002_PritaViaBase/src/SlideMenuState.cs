using Xamarin.Forms;

namespace PritaVia.Base
{
    /// <summary>
    /// Flags enum: None is zero, and the other values are distinct bits that can be combined.
    /// </summary>
    [System.Flags]
    public enum SlideMenuState
    {
        None = 0,
        Closed = 1,
        Left = 2,
        Right = 4,
        Top = 8,
        //The same sides under the names that the view managers give.
        LeftMenu = Left,
        RightMenu = Right
    }
}
