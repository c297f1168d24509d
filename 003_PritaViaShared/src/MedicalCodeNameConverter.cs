/*
 * Shows the code of a medical code object: Icd10Code for Icd10X, SnomedCode for SnomedX and RxCui
 * for RxNormX. A null value gives "" and any other type throws.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;

namespace PritaVia.Shared
{
  public class MedicalCodeNameConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      if (value == null) {
        return "";
      }
      else {
        // The type check runs before the branches, so an unsupported type fails with an exception
        // instead of reaching the final blank return.
        if (!(value is Icd10X) && !(value is SnomedX) && !(value is RxNormX)) {
          throw new Exception("Did not pass a Icd10X, SnomedX, or RxNormX into MedicalCodeNameConverter.");
        }

        if (value is Icd10X) {
          return((Icd10X)value).Icd10Code;
        } else if (value is SnomedX) {
          return ((SnomedX)value).SnomedCode;
        } else if (value is RxNormX) {
          return ((RxNormX)value).RxCui;
        } 
        return "";
      }
    }
  }
}
