// Stands in for FFImageLoading.Forms' CachedImage (package not served here): an image view that shows its source; the
// transformations to apply are held with it.
using FFImageLoading.Work;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FFImageLoading.Forms {
	public class CachedImage : Image {
		public static readonly BindableProperty TransformationsProperty = BindableProperty.Create(nameof(Transformations), typeof(List<ITransformation>), typeof(CachedImage), null, defaultValueCreator: bindable => new List<ITransformation>());
		public static readonly BindableProperty DownsampleToViewSizeProperty = BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

		///<summary>Applied to the source, in order, before it is shown.</summary>
		public List<ITransformation> Transformations {
			get { return (List<ITransformation>)GetValue(TransformationsProperty); }
			set { SetValue(TransformationsProperty, value); }
		}

		///<summary>When true, the image is decoded at the size of the view instead of its own size.</summary>
		public bool DownsampleToViewSize {
			get { return (bool)GetValue(DownsampleToViewSizeProperty); }
			set { SetValue(DownsampleToViewSizeProperty, value); }
		}
	}
}
