namespace PritaVia.Base
{
    /// <summary>
    /// Input kind an input box collects: typed text or a drawn signature.
    /// </summary>
    public enum InputBoxMode
    {
        Text,
        Signature
    }

    public enum MessageBoxResult
    {
        Ok,
        Cancel
    }
}
