/*
 * Picks the list cell for a text message: IncomingViewCell for SmsIncomingX, OutgoingViewCell for
 * any other SmsX, and no template for other items. Both templates are built once per selector and
 * reused.
 */
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared {
    public class SmsMessageTemplateSelector : DataTemplateSelector {
        private DataTemplate _incomingDataTemplate = new DataTemplate(typeof(IncomingViewCell));
        private DataTemplate _outgoingDataTemplate = new DataTemplate(typeof(OutgoingViewCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            if (!(item is SmsX)) {
                return null;
            }

            return item is SmsIncomingX ? _incomingDataTemplate : _outgoingDataTemplate;
        }
    }
}
