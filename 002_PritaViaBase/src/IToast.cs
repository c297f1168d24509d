/*
 * Shows toast messages in four styles: plain, error, warning and success. Each takes a ToastLength
 * that defaults to Short when the caller omits it.
 */
using PritaVia.Base;

namespace PritaVia.Base
{
    public interface IToast : IInjectionDevice
    {
        void ShowToastMessage(string message, ToastLength toastLength = ToastLength.Short);

        void ShowToastError(string message, ToastLength toastLength = ToastLength.Short);

        void ShowToastWarning(string message, ToastLength toastLength = ToastLength.Short);

        void ShowToastSuccess(string message, ToastLength toastLength = ToastLength.Short);
    }
}
