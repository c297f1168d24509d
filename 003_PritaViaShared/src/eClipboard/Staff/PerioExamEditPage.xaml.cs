/*
 * Hosts the perio exam edit page; the parameterized constructor builds a view model from the
 * patient, exam and measurements, points its recording-animation and tooth-scroll callbacks at
 * whichever mobile or tablet view is displayed, then binds it. The two overrides create those two
 * view types.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RenneRen;
using PritaVia.Base;

namespace PritaVia.Shared.eClipboard.Staff
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerioExamEditPage : DynamicResPage
    {
        /// <summary>
        /// Only loads the XAML, so no view model is bound and no callbacks are connected.
        /// </summary>
        public PerioExamEditPage()
        {
            InitializeComponent();
        }

        public PerioExamEditPage(PatientX patient, PerioExamX exam, List<PerioMeasureX> listMeasurements)
        {
            InitializeComponent();

            PerioExamEditVM vm = new PerioExamEditVM(patient, exam, listMeasurements);

            // Callbacks are connected only when DisplayView is one of the two view types the
            // overrides return; any other view throws.
            if (DisplayView is PerioExamEditMobileView mobileView)
            {
                vm.AnimateRecordingStart = mobileView.StartRecordingAnimation;
                vm.AnimateRecordingStop = mobileView.StopRecordingAnimation;
                vm.OnToothCurSet = mobileView.ScrollToTooth;
            }
            else if (DisplayView is PerioExamEditTabletView tabletView)
            {
                vm.AnimateRecordingStart = tabletView.StartRecordingAnimation;
                vm.AnimateRecordingStop = tabletView.StopRecordingAnimation;
                vm.OnToothCurSet = tabletView.ScrollToTooth;
            }
            else
            {
                throw new XamException("Something went terribly wrong. Perio page is not accessing a valid perio view.", EServiceLogEnumX.eServiceAction);
            }

            // Assigned after the callbacks are set, so bindings first read a view model whose
            // callbacks are already in place.
            BindingContext = vm;
        }

        public override ContentView GetMobileView()
        {
            return new PerioExamEditMobileView();
        }

        public override ContentView GetTabletView()
        {
            return new PerioExamEditTabletView();
        }
    }
}
