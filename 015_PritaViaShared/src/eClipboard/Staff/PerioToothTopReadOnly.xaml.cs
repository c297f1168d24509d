/*
 * Exposes a frame width, a frame height and a label-visibility flag as bindable values, and builds
 * its compiled XAML layout when constructed.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PerioToothTopReadOnly:ContentViewBase {

		public float FrameWidth {
			// Unboxing to float throws if the stored value is any other type, such as a double.
			get { return (float)GetValue(FrameWidthProperty); }
			set { SetValue(FrameWidthProperty, value); }
		}

		public float FrameHeight {
			get { return (float)GetValue(FrameHeightProperty); }
			set { SetValue(FrameHeightProperty, value); }
		}

		public bool DoShowLabels {
			get { return (bool)GetValue(DoShowLabelsProperty); }
			set { SetValue(DoShowLabelsProperty, value); }
		}

		public PerioToothTopReadOnly() {
			InitializeComponent();
		}
	}
}
