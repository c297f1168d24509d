/*
 * Registers the two bindable properties of TpRowGroupTemplate once for the type, in its static
 * constructor, so bindings can target TpRows and TpRowsColor in two-way mode.
 */
using System.Collections.Generic;
using PritaVia.Base;
using RenneRen;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff
{
    public partial class TpRowGroupTemplate : ContentViewBase
    {
        static TpRowGroupTemplate()
        {
            // The default list is created only once here, so every instance that has no value of
            // its own reads the same list object.
            TpRowsProperty = BindableProperty.Create(nameof(TpRows), typeof(List<TpRowX>),
                                                                    typeof(TpRowGroupTemplate), new List<TpRowX>(), BindingMode.TwoWay);
            TpRowsColorProperty = BindableProperty.Create(nameof(TpRowsColor), typeof(System.Drawing.Color),
                                                                    typeof(TpRowGroupTemplate), System.Drawing.Color.Black, BindingMode.TwoWay);
        }
    }
}
