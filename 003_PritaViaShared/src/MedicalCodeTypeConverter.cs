/*
 * Labels a medical code object with the description of the matching MedicalCodeType member, so the
 * row shows the code system rather than the code itself. A null value gives "" and types other
 * than Icd10X, SnomedX and RxNormX throw.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using RenneRen.Extensions;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
  public class MedicalCodeTypeConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      if (value == null) {
        return "";
      }
      else {
        if (!(value is Icd10X) && !(value is SnomedX) && !(value is RxNormX)) {
          throw new Exception("Did not pass a Icd10X, SnomedX, or RxNormX into MedicalCodeNameConverter.");
        }

        if (value is Icd10X) {
          // Only the runtime type of the value decides the label; none of the value's fields are
          // read.
          return MedicalCodeType.Icd10X.GetDescription();
        } else if (value is SnomedX) {
          return MedicalCodeType.SnomedX.GetDescription();
        } else if (value is RxNormX) {
          return MedicalCodeType.RxNormX.GetDescription();
        } 
        return "";
      }
    }
  }
}
