/*
 * Defines the handler signature for touch events and the six kinds of touch action it can report.
 */
using Xamarin.Forms;

namespace PritaVia.Base
{
    public delegate void TouchActionEventHandler(object sender, TouchActionEventArgs args);

    public enum TouchActionType
    {
        Entered,
        Pressed,
        Moved,
        Released,
        Exited,
        Canceled
    }
}
