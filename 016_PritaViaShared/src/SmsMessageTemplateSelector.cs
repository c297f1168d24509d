/*
 * Picks the incoming or outgoing message cell for an SMS list item.
 */
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared
{
    public class SmsMessageTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Both templates are built once per selector and reused for every item.
        /// </summary>
        private DataTemplate _incomingDataTemplate = new DataTemplate(typeof(IncomingViewCell));
        private DataTemplate _outgoingDataTemplate = new DataTemplate(typeof(OutgoingViewCell));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items that are not SmsX get no template. Any SmsX that is not incoming gets the
            // outgoing cell.
            if (!(item is SmsX)) return null;
            return (item) is SmsIncomingX ? _incomingDataTemplate : _outgoingDataTemplate;
        }
    }
}
