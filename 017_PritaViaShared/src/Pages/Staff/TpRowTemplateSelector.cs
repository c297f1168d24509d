/*
 * Maps each TpRow's ItemType to one of four templates supplied through its properties, and throws
 * for any other type. Callers can point SubTotal and Total at the same template, since each
 * property is read on its own.
 */
using WeldaNex;
using System;
using Xamarin.Forms;

namespace PritaVia.Shared.Pages.Staff {
	using _Shared = ZenveLinBiz.MobileLayoutUtil_Shared;

    public class TpRowTemplateSelector : DataTemplateSelector {
        public DataTemplate TpRowProc { get; set; }
        public DataTemplate TpRowTotal { get; set; }
        public DataTemplate TpRowSubTotal { get; set; }
        public DataTemplate TpRowBalanceCur { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) {
            // The cast requires every bound item to be a TpRow; any other item type throws here.
            var tpRow = (TpRow)item;
            if (tpRow.ItemType == _Shared.TpListRowType.Proc) { return TpRowProc; }
            if (tpRow.ItemType == _Shared.TpListRowType.Total) { return TpRowTotal; }
            if (tpRow.ItemType == _Shared.TpListRowType.SubTotal) { return TpRowSubTotal; }
            if (tpRow.ItemType == _Shared.TpListRowType.AccountCur) { return TpRowBalanceCur; }
            // Any ItemType not matched above ends here, and the exception message names that type.
            throw new Exception("Could not select DataTemplate for TpRow: " + tpRow.ItemType);
        }
    }
}
