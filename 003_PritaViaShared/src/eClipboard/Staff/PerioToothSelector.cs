/*
 * Chooses a data template for each item: mandible teeth get BottomTemplate and all other teeth get
 * TopTemplate.
 */
using System;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard.Staff {
  public class PerioToothSelector:DataTemplateSelector
  {
    public DataTemplate TopTemplate { get; set; }
    public DataTemplate BottomTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
      // A null item or any other type throws rather than falling back to a default template.
      if(item is null || !(item is PerioToothBindable itemt )) {
        throw new ApplicationException("Did not pass a PerioToothBindable into PerioToothSelector.");
      }
      return itemt.IsToothMandible ? BottomTemplate : TopTemplate;
    }
  }
}
