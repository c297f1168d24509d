using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PritaVia.Base {
	///<summary>The first of a list of texts (the error that the sign-in pages show), or null when the list is empty.</summary>
	public class FirstStringInListConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			return (value as IEnumerable<string>)?.FirstOrDefault();
		}
	}

	///<summary>The text of a recovery's button: 'Apply' at the last step (the recovered user name or new password is taken to the login page), else 'Next'.</summary>
	public class RecoveryNextStringConverter : ODConverterAbs {
		public override object Convert(object value,Type targetType,object parameter,CultureInfo culture) {
			bool isLast=(value is UserNameRecoveryStatus userNameStatus && userNameStatus==UserNameRecoveryStatus.Complete)
				|| (value is PasswordRecoveryStatus passwordStatus && passwordStatus==PasswordRecoveryStatus.Complete);
			return isLast ? "Apply" : "Next";
		}
	}
}
