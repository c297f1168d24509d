/*
 * Page that hosts a conversation view, wiring the view to the view model's events before making
 * the model its binding context.
 */
using PritaVia.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.MobileWeb
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmsConversationPage : PageBase
    {
        public SmsConversationPage(SmsConversationVM viewModel)
        {
            InitializeComponent();
            _smsConversationView.SetViewModelEvents(viewModel);
            this.BindingContext = viewModel;
        }
    }
}
