using Xamarin.Forms;

namespace PritaVia.Base
{
    /// <summary>
    /// IErrorStyle - This class acts as a sort of error manager.
    /// </summary>
    public interface IErrorStyle
    {
        /// <summary>
        /// Shows the message against the given view; RemoveError clears it again.
        /// </summary>
        void ShowError(View view, string errorMessage);
        void RemoveError(View view);
    }
}
