/*
 * Ignores the bound value and returns the HasClinicsEnabled flag from CacheManager's mobile cache.
 * Any target type other than bool is refused with an ApplicationException.
 */
using PritaVia.Base;
using PritaVia.Shared.MobileWeb;
using System;
using System.Globalization;
using RenneRen;

namespace PritaVia.Shared {
    public class AreClinisEnabledConverter : ODConverterAbs {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if(targetType != typeof(bool)) {
                throw new ApplicationException("Incorrect target type: " + targetType.Name + " for AreClinisEnabledConverter");
            }
            return CacheManager.Inst.MobileCacheX.HasClinicsEnabled;
        }
    }
}
