using PritaVia.Shared.eClipboard.Common;
using RenneRen;
using Xamarin.Forms;
using ZXing;
using PritaVia.Base;
using Rg.Plugins.Popup.Pages;
using PritaVia.Shared.eClipboard.Patient;
using Xamarin.Essentials;

namespace PritaVia.Shared
{
    /// <summary>
    /// Picks the incoming or outgoing cell template for SMS list items. Each selector creates its
    /// two templates once and reuses them for every item.
    /// </summary>
    public class SmsMessageTemplateSelector : DataTemplateSelector
    {
      private readonly DataTemplate _incomingDataTemplate = new DataTemplate(typeof(IncomingViewCell));
      private readonly DataTemplate _outgoingDataTemplate = new DataTemplate(typeof(OutgoingViewCell));

      protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
      {
         // Items that are not SmsX get no template.
         if(!(item is SmsX))
         {
            return null;
         }
         // Only SmsIncomingX gets the incoming cell. Every other SmsX, including outgoing
         // messages, gets the outgoing cell.
         if(item is SmsIncomingX)
         {
            return _incomingDataTemplate;
         }
         return _outgoingDataTemplate;
      }
   }
}
