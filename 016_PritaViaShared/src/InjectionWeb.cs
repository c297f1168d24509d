/*
 * Registers the service implementations used by the shared code in the TinyIoC container.
 * Depending on the flag, each of the same fifteen interfaces maps either to its demo class or to
 * its real class. The rest of the code resolves these through Injection, so this flag decides
 * whether calls reach the server or return canned demo values.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Patient;
using TinyIoC;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Staff;


namespace PritaVia.Shared {
    public class InjectionWeb : Injection.InjectionRegistrationWebAbs {
        public override void Register(bool useDemoServices, TinyIoCContainer container)
        {
			// Registered before the branch, so demo mode also uses the real device vibration.
			container.Register<IVibration,Vibration>();

			// Demo classes return fixed data without server calls. Some still call through to real
			// pieces, such as push registration in debug builds or the live camera scanner.
			if(useDemoServices) {
				container.Register<IMobileAppDevice,MobileAppDeviceDemo>();
				container.Register<IDeviceValidation,DeviceValidationDemo>();
				container.Register<ICheckinStart,CheckinStartDemo>();
				container.Register<IMWLogin,MWLoginDemo>();
				container.Register<ISms,SmsDemo>();
				container.Register<ISignalProcessing,SignalProcessingDemo>();
				container.Register<IConnectivity,ConnectivityDemo>();
				container.Register<IPatientInfo,PatientInfoDemo>();
				container.Register<IAppointments,AppointmentsDemo>();
				container.Register<IPerio,PerioDemo>();
				container.Register<IOdCodeScanner,CodeScannerDemo>();
				container.Register<IReportData,ReportDataDemo>();
				// These two are written with full namespaces, which keeps them tied to the
				// eClipboard.Common interfaces.
				container.Register<PritaVia.Shared.eClipboard.Common.ITwoFactorAuth, PritaVia.Shared.eClipboard.Common.TwoFactorAuthDemo>();
				container.Register<PritaVia.Shared.eClipboard.Common.ISecurityLogs, PritaVia.Shared.eClipboard.Common.SecurityLogsDemo>();
				container.Register<IEServiceLogger,EServiceLoggerDemo>();
            }
            else {
				// When adding a service, register it in both branches so resolving it works in
				// either mode.
				container.Register<IMobileAppDevice,MobileAppDevice>();
				container.Register<IDeviceValidation,DeviceValidation>();
				container.Register<ICheckinStart,CheckinStart>();
				container.Register<IMWLogin,MWLogin>();
				container.Register<ISms,Sms>();
				container.Register<ISignalProcessing,SignalProcessing>();
				container.Register<IConnectivity,Connectivity>();
				container.Register<IPatientInfo,PatientInfo>();
				container.Register<IAppointments,Appointments>();
				container.Register<IPerio,Perio>();
				container.Register<IOdCodeScanner,CodeScanner>();
				container.Register<IReportData,ReportData>();
				container.Register<PritaVia.Shared.eClipboard.Common.ITwoFactorAuth, PritaVia.Shared.eClipboard.Common.TwoFactorAuth>();
				container.Register<PritaVia.Shared.eClipboard.Common.ISecurityLogs, PritaVia.Shared.eClipboard.Common.SecurityLogs>();
				container.Register<IEServiceLogger,EServiceLogger>();
            }
        }
    }
}
