/*
 * Derives from FFImageLoading's SvgCachedImage; its constructor body is empty.
 */
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base.Controls
{
    public partial class ODSvgCachedImage : SvgCachedImage
    {
        public ODSvgCachedImage()
        {
        }
    }
}
