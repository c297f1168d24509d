// Stands in for FFImageLoading.Svg.Forms' SvgCachedImage (package not served here): a CachedImage for SVG sources.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms {
	public class SvgCachedImage : CachedImage {
	}
}
