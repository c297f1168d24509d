/*
 * Registers the service implementations that the shared app resolves through Injection.
 * useDemoServices chooses demo or live versions, and vibration is the same in both modes.
 */
using TinyIoC;
using PritaVia.Base;
using PritaVia.Shared.Checkin;
using PritaVia.Shared.MobileWeb;

namespace PritaVia.Shared {
    public class InjectionWeb : Injection.InjectionRegistrationWebAbs {
        /// <summary>
        /// TinyIoC's Register maps each interface to the concrete type that Resolve builds for it.
        /// </summary>
        public override void Register(bool useDemoServices, TinyIoCContainer container) {
            container.Register<IVibration, Vibration>();
            // Both branches register the same nine interfaces, so any of them resolves in either
            // mode. A new service needs an entry in each branch.
            if (useDemoServices) {
                container.Register<IDeviceValidation, DeviceValidationDemo>();
                container.Register<ICheckinStart, CheckinStartDemo>();
                container.Register<IMWLogin, MWLoginDemo>();
                container.Register<ISms, SmsDemo>();
                container.Register<ISignalProcessing, SignalProcessingDemo>();
                container.Register<IConnectivity, ConnectivityDemo>();
                container.Register<IPatientInfo, PatientInfoDemo>();
                container.Register<IAppointments, AppointmentsDemo>();
                container.Register<IOdCodeScanner, CodeScannerDemo>();
            } else {
                container.Register<IDeviceValidation, DeviceValidation>();
                container.Register<ICheckinStart, CheckinStart>();
                container.Register<IMWLogin, MWLogin>();
                container.Register<ISms, Sms>();
                container.Register<ISignalProcessing, SignalProcessing>();
                container.Register<IConnectivity, Connectivity>();
                container.Register<IPatientInfo, PatientInfo>();
                container.Register<IAppointments, Appointments>();
                container.Register<IOdCodeScanner, CodeScanner>();
            }
        }
    }
}
