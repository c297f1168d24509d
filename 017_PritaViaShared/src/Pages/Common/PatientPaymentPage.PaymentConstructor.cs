/*
 * Builds a page whose controls come from its XAML, which the XamlCompilation attribute compiles
 * ahead of time rather than parsing at run time.
 */
using CodeBase.Utils.Validator;
using PritaVia.Base;
using PritaVia.Shared.Services;
using PritaVia.Shared.Utils;
using WeldaNex.Account;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class PatientPaymentPage : PageBase {
		public PatientPaymentPage(string payNote, double? amt = null, bool isPrepayAllowed = false, bool isPayPlanCharges = false, DateTime? dateStart = null, DateTime? dateStop = null) {
			// Named XAML elements stay null until this call builds them, so code using them must
			// come after it.
			InitializeComponent ();
		}
	}
}
