using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base {
	///<summary>Base of the app's value converters; usable as a resource or inline as a markup extension ({odbase:InverseBoolConverter}).
	///Without overrides it hands the value through both ways. A bindable object, so a converter can hold bindable properties (HourHeight ...).</summary>
	public abstract class ODConverterAbs : BindableObject, IValueConverter, IMarkupExtension {
		public virtual object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			return value;
		}

		public virtual object ConvertBack(object value,Type targetType,object parameter,CultureInfo culture) {
			return value;
		}

		public object ProvideValue(IServiceProvider serviceProvider) {
			return this;
		}
	}
}
