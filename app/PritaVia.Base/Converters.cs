using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using RenneRen.Extensions;

namespace PritaVia.Base {
	///<summary>True for any value but null.</summary>
	public class ObjectIsNotNullConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			return value!=null;
		}
	}

	///<summary>True when the list's selected item (the value) is the item of the row (the parameter, an ODListItemCell): the row shows as selected.</summary>
	public class IsODListItemCellSelectedConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			return value!=null && Equals(value,(parameter as Xamarin.Forms.BindableObject)?.BindingContext);
		}
	}

	///<summary>True for a list that is null or has no item.</summary>
	public class EnumberableIsNullOrEmptyConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			return !(value is IEnumerable list) || !list.Cast<object>().Any();
		}
	}

	///<summary>True for a list that has an item.</summary>
	public class EnumberableIsNotNullOrEmptyConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			return value is IEnumerable list && list.Cast<object>().Any();
		}
	}

	///<summary>An enum value's Description (its name when it has none).</summary>
	public class EnumToDescriptionConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			return (value as Enum)?.GetDescription() ?? "";
		}
	}

	///<summary>True when the value is the enum value named by the parameter (the value itself or its name): a layout shown for one step of a
	///flow (the check-in's, the forgotten password's ...). A step and a layout of two enums match by position (CheckinStatus and CheckinLayouts).</summary>
	public class EnumIsEqualConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			if(value is Enum && parameter is Enum && value.GetType()!=parameter.GetType()) {
				return System.Convert.ToInt64(value)==System.Convert.ToInt64(parameter);
			}
			return value!=null && parameter!=null && value.ToString()==parameter.ToString();
		}
	}

	///<summary>A date and time as text in the format that the parameter gives ("hh:mm tt", "MM/dd/yyyy").</summary>
	public class DatetimeConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			return value is DateTime date ? date.ToString(parameter as string ?? "g",culture) : "";
		}
	}

	///<summary>An amount of money in the currency of the culture ("{0:C}", as the other fee labels show one).</summary>
	public class CurrencyFormatConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			return value==null ? "" : string.Format(culture,"{0:C}",value);
		}
	}

	///<summary>The time of a message sent today, else its date.</summary>
	public class DateTimeToMessageDisplayConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			if(!(value is DateTime date)) {
				return "";
			}
			return date.Date==DateTime.Today ? date.ToString("h:mm tt",culture) : date.ToString("d",culture);
		}
	}

	///<summary>At most the number of comma-separated items that the parameter gives, then "...".</summary>
	public class CSVMaxSizeConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			string[] arrayItems=(value as string ?? "").Split(new[] { ',' },StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToArray();
			if(!int.TryParse(parameter?.ToString(),out int countMax) || arrayItems.Length<=countMax) {
				return string.Join(", ",arrayItems);
			}
			return string.Join(", ",arrayItems.Take(countMax))+", ...";
		}
	}

	///<summary>A phone number written the usual way; other text (a patient's name, where there is one) as it stands.</summary>
	public class PhoneNumberToDisplayConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			string text=value as string ?? "";
			return PhoneNumberUtils.IsValidPhoneNumber(text) ? PhoneNumberUtils.FormatPhoneNumber(text) : text;
		}
	}
}
