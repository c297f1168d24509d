/*
 * Chooses the list cell per message: incoming SMS items get the incoming cell, other SmsX items
 * the outgoing cell. Both templates are built once per selector and reused.
 */
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared
{
	public class SmsMessageTemplateSelector : DataTemplateSelector
	{
		DataTemplate _incomingDataTemplate = new DataTemplate(typeof(IncomingViewCell));
		DataTemplate _outgoingDataTemplate = new DataTemplate(typeof(OutgoingViewCell));

		protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
		{
			// Items that are not SmsX get no template.
			if (!(item is SmsX))
				return null;

			if(item is SmsIncomingX)
				return _incomingDataTemplate;

			return _outgoingDataTemplate;
		}
	}
}
