/*
 * Builds a collapsible group row whose perio label is rebound each time a group row becomes the
 * binding context, and whose header toggles the group when tapped.
 */
using System;
using System.Linq;
using ODModels.Controls.Models;
using ODModels.Controls.Models.PatOtherTreatPlan;
using PritaVia.Base;
using PritaVia.Shared.Pages.Staff;
using WeldaNex;
using WeldaNex.HL7;
using WeldaNex.WebServiceMainHQProxy;
using WeldaNex.WebTypes.Shared.PatOtherTreatment;
using WeldaNex.WebTypes.Shared.TxPlan;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Shared.Pages.Staff {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TpRowGroupTemplate:ContentViewBase{
		public TpRowGroupTemplate() {
			this.InitializeComponent();
			// A dynamic resource updates the header if the colour changes at runtime.
			this.grdHeader.SetDynamicResource(Grid.BackgroundColorProperty,"AccentColor3");
			this.BindingContextChanged+=(object sender,EventArgs e) => {
				// Any other context, null included, leaves the label binding as it was.
				if(BindingContext is not TpGroupRow rowGroup) {
					return;
				}
				// Children's Perio values are copied once here, so later changes reach the label
				// only when the context is set again.
				object[] parentValues=(this.BindingContext as TpGroupRow).Children.Select(groupItemRow => groupItemRow.Perio).ToArray();
				this.lblPerio.SetBinding(Label.TextProperty,new MultiBinding() {
					Converter=new ToPerioTxLabelMultiConverter(),
					ConverterParameter=parentValues
				});
			};
			GestureRecognizer gestureExpand=new TapGestureRecognizer()
			{
				Command=new Command(execute: (x) =>
				{
					(this.BindingContext as TpGroupRow).ExpandOrCollapse();
				})
			};
			this.grdHeader.GestureRecognizers.Add(gestureExpand);
		}
	}
}
