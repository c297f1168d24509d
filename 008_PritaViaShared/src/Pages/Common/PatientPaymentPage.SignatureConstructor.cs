/*
 * Connects the payment page's signature image to messages: a pick request opens the signature pad
 * popup through Shell, a ready message shows the returned signature, and a clear message empties
 * the image.
 */
using PritaVia.Base;
using PritaVia.Base.Views.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatientPaymentPage : PageBase
    {
        public PatientPaymentPage()
        {
            InitializeComponent();
            this.Appearing += PatientPaymentPage_Appearing;
            MessagingCenter.Subscribe<string, string>(this, PatientPaymentPageVM.SIGNATURE_READY, (sender, arg) =>
            {
                // The image is set on the main thread because the message may arrive on another
                // thread, and the string converts implicitly to an image source.
                Device.BeginInvokeOnMainThread(() =>
                {
                    PaySigImg.Source = arg;   
                });
            });
        }


        private void PatientPaymentPage_Appearing(object sender, System.EventArgs e)
        {
            // Unsubscribing first keeps repeated appearances from stacking duplicate handlers that
            // would open the popup several times.
            MessagingCenter.Unsubscribe<PatientPaymentPageVM, string>(this, PatientPaymentPageVM.PICK_SIGNATURE);
            MessagingCenter.Unsubscribe<PatientPaymentPageVM, string>(this, PatientPaymentPageVM.CLEAR_SIGNATURE);
            MessagingCenter.Subscribe<PatientPaymentPageVM, string>(this, PatientPaymentPageVM.PICK_SIGNATURE, async (sender, arg) =>
            {
                var signRoute = "SignaturePage";
                // The sender's URI parameters are appended after the fixed return target and the
                // 400 by 400 size.
                var parentValues = sender.GetUriParams();
                await Shell.Current.GoToAsync($"{nameof(SignaturePadPopup)}?" +
                    $"{nameof(SignaturePadPopup.ReturnSignatureTo)}={nameof(SignatureVM.PaymentSig)}" +
                    $"&{SignaturePadPopup.HEIGHT}=400" +
                    $"&{SignaturePadPopup.WIDTH}=400" + parentValues).ConfigureAwait(false);
            });
            MessagingCenter.Subscribe<PatientPaymentPageVM, string>(this, PatientPaymentPageVM.CLEAR_SIGNATURE, (sender, arg) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    PaySigImg.Source = null;
                });
            });
        }
    }
}
