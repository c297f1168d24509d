/*
 * Whenever the binding context becomes a PatientViewVM, sets its OnLoaded callback so the allergy,
 * appointment and prescription collapsible sections recompute their height if open.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PritaVia.Base;

namespace PritaVia.Shared.MobileWeb
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientView : ContentViewBase
	{
		public PatientView() {
			InitializeComponent();
			this.BindingContextChanged += PatientView_BindingContextChanged;
		}

		private void PatientView_BindingContextChanged(object sender, EventArgs e) {
			var vm = BindingContext as PatientViewVM;
			// Any other binding context is ignored, and a previously bound model keeps the
			// callback it was given.
			if(vm != null) {
				// Plain assignment replaces any earlier OnLoaded callback instead of adding
				// another.
				vm.OnLoaded = () => {
					_allergyCollapsableView.InvalidateHeightIfOpen();
					_appointmentCollapsableView.InvalidateHeightIfOpen();
					_prescriptionCollapsableView.InvalidateHeightIfOpen();
				};
			}
		}

	}
}
