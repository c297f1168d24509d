/*
 * Chooses the row template for each treatment plan row from its RowType: procedure, subtotal or
 * total. Each template property defaults to a DataTemplate of TpRowX and can be replaced by the
 * setter.
 */
using System;
using Xamarin.Forms;
using RenneRen;

namespace PritaVia.Shared.Pages.Staff {
    class TpRowTemplateSelector : DataTemplateSelector {
        public DataTemplate TpRowProc { get; set; } = new DataTemplate(typeof(TpRowX));

        public DataTemplate TpRowSubTotal { get; set; } = new DataTemplate(typeof(TpRowX));

        public DataTemplate TpRowTotal { get; set; } = new DataTemplate(typeof(TpRowX));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            // Any item that is not a TpRowX is rejected with an ArgumentException naming its type.
            if (!(item is TpRowX)) {
                throw new ArgumentException($"Unsupported context object type: {item.GetType()}.  Expected a TpRowX context");
            }
            TpRowX temp = (TpRowX)item;
            if (temp.RowType == TpRowTypeX.TpRowProc) {
                return TpRowProc;
            } else if (temp.RowType == TpRowTypeX.TpRowSubTotal) {
                return TpRowSubTotal;
            } else if (temp.RowType == TpRowTypeX.TpRowTotal) {
                return TpRowTotal;
            } else throw new ArgumentException($"Unsupported TpRow type: {temp.RowType}");
        }
    }
}
