/*
 * Ignores the bound value and returns whether clinics are enabled, read from the resolved
 * MobileCacheX cache. It only serves bool targets and throws for any other target type.
 */
#region Using

using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Common;
using System;
using System.Globalization;
using Xamarin.Forms;

#endregion

namespace PritaVia.Shared
{
    public class AreClinisEnabledConverter : ODConverterAbs
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
           // Guards against a binding to a non-bool property, which would otherwise get a bool it
           // cannot use.
           if (targetType != typeof(bool))
           {
              throw new ApplicationException("Incorrect target type: " + targetType.Name + " for AreClinisEnabledConverter");
           }
           return Injection.ResolveCache<MobileCacheX>().HasClinicsEnabled;
        }
    }
}
