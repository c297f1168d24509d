/*
 * A page whose constructor only loads its compiled XAML layout and assigns no binding context
 * itself.
 */
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using WeldaNex;
using MelveTia.Bus;

using PritaVia.Shared.eClipboard.Common;

namespace PritaVia.Shared.eClipboard.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SmsSignupPage : PritaVia.Base.PageBase {


		public SmsSignupPage() {
			InitializeComponent();
		}
		
	}//SmsSignupPage
}
