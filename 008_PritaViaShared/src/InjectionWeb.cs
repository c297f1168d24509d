/*
 * Binds shared service interfaces to concrete types in a TinyIoC container, choosing between a
 * demo and a real implementation from a single flag. Whatever is registered here is what later
 * resolutions of these interfaces return.
 */
using TinyIoC;
using PritaVia.Base.Injection;
namespace PritaVia.Shared{
	public class InjectionWeb:InjectionRegistrationWebAbs{
		public override void Register(bool useDemoServices,TinyIoCContainer container){
			// Vibration has no demo counterpart, so it is registered the same way in both modes.
			container.Register<IVibration, Vibration>();
			// When useDemoServices is true, the Demo classes are registered; otherwise the
			// non-demo classes are. Both branches register the same nine interfaces, so keep the
			// two lists in step when adding a service.
			if(useDemoServices) {
				container.Register<IDeviceValidation,DeviceValidationDemo>();
				container.Register<eClipboard.Patient.ICheckinStart, eClipboard.Patient.CheckinStartDemo>();
				container.Register<eClipboard.Staff.IMWLogin,eClipboard.Staff.MWLoginDemo>();
				container.Register<eClipboard.Staff.ISms,eClipboard.Staff.SmsDemo>();
				container.Register<eClipboard.Staff.ISignalProcessing,eClipboard.Staff.SignalProcessingDemo>();
				container.Register<IConnectivity,ConnectivityDemo>();
				container.Register<eClipboard.Staff.IPatientInfo,eClipboard.Staff.PatientInfoDemo>();
				container.Register<eClipboard.Staff.IAppointments,eClipboard.Staff.AppointmentsDemo>();
				container.Register<IOdCodeScanner,CodeScannerDemo>();
			}
			else {
				container.Register<IDeviceValidation,DeviceValidation>();
				container.Register<eClipboard.Patient.ICheckinStart, eClipboard.Patient.CheckinStart>();
				container.Register<eClipboard.Staff.IMWLogin,eClipboard.Staff.MWLogin>();
				container.Register<eClipboard.Staff.ISms,eClipboard.Staff.Sms>();
				container.Register<eClipboard.Staff.ISignalProcessing,eClipboard.Staff.SignalProcessing>();
				container.Register<IConnectivity,Connectivity>();
				container.Register<eClipboard.Staff.IPatientInfo,eClipboard.Staff.PatientInfo>();
				container.Register<eClipboard.Staff.IAppointments,eClipboard.Staff.Appointments>();
				container.Register<IOdCodeScanner,CodeScanner>();
			}
		}
	}
}
