/*
 * Code-behind for a staff patient view: when its binding context becomes a PatientViewVM, it hands
 * that view model a load callback that re-measures the allergy, appointment and prescription
 * collapsible sections.
 */
using PritaVia.Base;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PritaVia.Shared.eClipboard.Staff
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PatientView : ContentViewBase
	{
		public PatientView()
		{
			InitializeComponent();
			BindingContextChanged += PatientView_BindingContextChanged;
		}

        private void PatientView_BindingContextChanged(object sender, EventArgs e)
        {
			// Any other binding context type, including null, gets no callback.
			if(BindingContext is PatientViewVM vm)
            {
				vm.OnLoaded = () => {
					_allergyCollapsableView.InvalidateHeightIfOpen();
					_appointmentCollapsableView.InvalidateHeightIfOpen();
					_prescriptionCollapsableView.InvalidateHeightIfOpen();
				};
			}
        }
    }
}
