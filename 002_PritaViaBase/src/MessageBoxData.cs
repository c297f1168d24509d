namespace PritaVia.Base
{
    /// <summary>
    /// Input kind an input box collects: typed text or a drawn signature.
    /// </summary>
    public enum InputBoxMode
    {
        Text,
        Signature,
        ///<summary>A text entry for a number, as the UI viewer asks for one.</summary>
        Numerical = Text
    }

    public enum MessageBoxResult
    {
        Ok,
        Cancel,
        //The same results under the names that the payment pages read: OK, and Close for a popup closed without OK.
        OK = Ok,
        Close = Cancel
    }
}
