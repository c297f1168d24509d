using PritaVia.Base;
using System;
using System.Globalization;
using RenneRen;

namespace PritaVia.Shared {
	/// <summary>If im not enabled, could return a value, or could throw an exception if we know the target. (int value, bool value, eDrawable Value, etc)</summary>
	public class AreClinisEnabledConverter : ODConverterAbs {

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			// The target must be bool; any other binding target throws, whatever the value.
			if(targetType != typeof(bool)){
				throw new ApplicationException("Incorrect target type: "+targetType.Name+" for AreClinisEnabledConverter");
			}
			// The bound value is ignored; the result comes only from the cached clinic setting.
			return Injection.ResolveCache<MobileCacheX>().HasClinicsEnabled;
		}

	}
}
