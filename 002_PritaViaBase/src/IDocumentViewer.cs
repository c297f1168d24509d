/*
 * Device-injected contract that opens a file path for preview, reporting the outcome as a bool.
 */
using Xamarin.Forms;

namespace PritaVia.Base
{
    public interface IDocumentViewer : IInjectionDevice
    {
        bool OpenPreviewFile(string filePath);
    }
}
