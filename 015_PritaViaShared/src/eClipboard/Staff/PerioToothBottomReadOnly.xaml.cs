/*
 * A XAML view whose frame width, height and label visibility are bindable properties, so XAML
 * bindings and styles can set them.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PerioToothBottomReadOnly : PritaVia.Base.ContentViewBase {
		public float FrameWidth {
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

		public PerioToothBottomReadOnly() {
			// Loads the compiled XAML layout; named child elements only exist after this call.
			InitializeComponent();
		}
	}
}
