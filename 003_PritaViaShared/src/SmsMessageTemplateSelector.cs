/*
 * Chooses the cell template for an SMS list item. SmsIncomingX items get the incoming template,
 * every other SmsX gets the outgoing one, and items that are not SMS get null.
 */
using Xamarin.Forms;
using RenneRen;

namespace PritaVia.Shared
{
  public class SmsMessageTemplateSelector : DataTemplateSelector
  {
    /// <summary>
    /// Both templates are built once per selector and reused for every item.
    /// </summary>
    private DataTemplate _incomingDataTemplate = new DataTemplate(typeof(IncomingViewCell));
    private DataTemplate _outgoingDataTemplate = new DataTemplate(typeof(OutgoingViewCell));

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
      if (!(item is SmsX)) {
        return null;
      }

      if (item is SmsIncomingX) {
        return _incomingDataTemplate;
      }
      return _outgoingDataTemplate;
    }
  }
}
