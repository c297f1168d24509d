/*
 * Picks one of a patient's phone numbers to show, preferring one that matches digits typed into an
 * ODSearchBar passed as the binding parameter. The search text is split on spaces into lowercase
 * terms. Terms containing letters are skipped, and the digits of the last remaining term become
 * the match pattern. The wireless, home and work numbers are compared with that pattern by their
 * digits, in that order, and the first that contains it is returned in its stored format. Without
 * a match, the first non-blank number in the same order is shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using PritaVia.Base;
using RenneRen;
using PritaVia.Shared.eClipboard.Staff;
using CodeBase;

namespace PritaVia.Shared
{
  public class PatientPhoneDisplayConverter : ODConverterAbs
  {
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
      if (value == null) {
        return "";
      }
      else {
        if (!(value is PatientX)) {
          throw new Exception("Did not pass a PatientX into PatientNameDisplayConverter.");
        }
        PatientX patRow = (PatientX)value;
        string matchPhone = "";
        if (parameter != null && parameter as ODSearchBar != null) {
          ODSearchBar search = (ODSearchBar)parameter;
          List<string> searchTerms = search.Text.Split(" ", StringSplitOptions.RemoveEmptyEntries).Select(x => x.ToLower()).ToList();
          // When the search bar's text holds no terms, the converter returns "" and no phone is
          // shown, even if the patient has numbers.
          if (searchTerms.IsNullOrEmpty()) {
            return "";
          }
          foreach (string searchTerm in searchTerms) {

            if (searchTerm.Any((x) => char.IsLetter(x))) {
              continue;
            }
            string usedPhoneNum = searchTerm.StripNonDigits();
            if (!string.IsNullOrEmpty(usedPhoneNum)) {
              // A later digit term overwrites an earlier one, so for the search text "555 12" the
              // pattern ends up as "12".
              matchPhone = usedPhoneNum;
            }
          }


        }
        if (!string.IsNullOrEmpty(matchPhone)) {
          string wirelessPhone = patRow.WirelessPhone.StripNonDigits();
          string homePhone = patRow.HmPhone.StripNonDigits();
          string workPhone = patRow.WkPhone.StripNonDigits();
          // Only digits are compared, so the pattern "55512" matches a stored "(555) 123-4567".
          if (!string.IsNullOrWhiteSpace(wirelessPhone) && wirelessPhone.Contains(matchPhone)) {
            return patRow.WirelessPhone;
          }
          if (!string.IsNullOrWhiteSpace(homePhone) && homePhone.Contains(matchPhone)) {
            return patRow.HmPhone;
          }
          if (!string.IsNullOrWhiteSpace(workPhone) && workPhone.Contains(matchPhone)) {
            return patRow.WkPhone;
          }

        }
        if (!string.IsNullOrWhiteSpace(patRow.WirelessPhone)) {
          return patRow.WirelessPhone;
        }
        if (!string.IsNullOrWhiteSpace(patRow.HmPhone)) {
          return patRow.HmPhone;
        }
        if (!string.IsNullOrWhiteSpace(patRow.WkPhone)) {
          return patRow.WkPhone;
        }
        return "";
      }
    }
  }
}
