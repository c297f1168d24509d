// Stands in for FFImageLoading.Work's ITransformation and FFImageLoading.Transformations' CircleTransformation and
// TintTransformation (packages not served here): how an image is changed before it is shown, each told by its key.
using System.Globalization;

namespace FFImageLoading.Work {
	public interface ITransformation {
		///<summary>Tells this transformation and its settings apart from others, for caching.</summary>
		string Key { get; }
	}
}

namespace FFImageLoading.Transformations {
	using FFImageLoading.Work;

	///<summary>Crops the image to a circle, with a border of BorderSize in BorderHexColor.</summary>
	public class CircleTransformation : ITransformation {
		public double BorderSize { get; set; }
		public string BorderHexColor { get; set; }

		public CircleTransformation() { }

		///<summary>The border's width and color, as the pages give them (x:Arguments).</summary>
		public CircleTransformation(double borderSize,string borderHexColor) {
			BorderSize=borderSize;
			BorderHexColor=borderHexColor;
		}

		public string Key => string.Format(CultureInfo.InvariantCulture, "CircleTransformation,borderSize={0},borderHexColor={1}", BorderSize, BorderHexColor);
	}

	///<summary>Tints the image with the color R, G, B, A (each 0 to 255). With EnableSolidColor every visible pixel takes
	///the tint; otherwise the tint is blended with the image's colors.</summary>
	public class TintTransformation : ITransformation {
		public int R { get; set; }
		public int G { get; set; }
		public int B { get; set; }
		public int A { get; set; }
		public bool EnableSolidColor { get; set; }

		public TintTransformation(int r, int g, int b, int a) {
			R = r;
			G = g;
			B = b;
			A = a;
		}

		public string Key => string.Format(CultureInfo.InvariantCulture, "TintTransformation,R={0},G={1},B={2},A={3},EnableSolidColor={4}", R, G, B, A, EnableSolidColor);
	}
}
