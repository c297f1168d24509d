/*
 * Maps each service interface to either a demo or a live class, so that a later Injection.Resolve
 * of that interface returns canned behaviour or real server calls depending on one flag. Each
 * branch registers its own set of interfaces, and a Resolve returns whichever class the taken
 * branch mapped. Vibration is mapped before the branch because the same class serves both modes.
 */
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Base;
using TinyIoC;

namespace PritaVia.Shared {
  public  class InjectionWeb : Injection.InjectionRegistrationWebAbs {
	  /// <summary>
	  /// The useDemoServices flag picks one branch, so each interface inside the branches is
	  /// registered only once per call.
	  /// </summary>
	  public override void Register(bool useDemoServices, TinyIoCContainer container) {
      container.Register<IVibration, Vibration>();
      if (useDemoServices) {
        // Demo classes such as MobileAppDeviceDemo and DeviceValidationDemo return fixed results
        // without contacting a server.
        container.Register<IMobileAppDevice, MobileAppDeviceDemo>();
        container.Register<IDeviceValidation, DeviceValidationDemo>();
        container.Register<ICheckinStart, CheckinStartDemo>();
        container.Register<IMWLogin, MWLoginDemo>();
        container.Register<ISms, SmsDemo>();
        container.Register<ISignalProcessing, SignalProcessingDemo>();
        // ConnectionManager resolves IConnectivity to decide when to retry failed web calls, so in
        // demo mode ConnectivityDemo drives those retries.
        container.Register<IConnectivity, ConnectivityDemo>();
        container.Register<IPatientInfo, PatientInfoDemo>();
				container.Register<IAppointments, AppointmentsDemo>();
				container.Register<IPerio, PerioDemo>();
        container.Register<IOdCodeScanner, CodeScannerDemo>();
        container.Register<IReportData, ReportDataDemo>();
        container.Register<ITwoFactorAuth, TwoFactorAuthDemo>();
        container.Register<ISecurityLogs, SecurityLogsDemo>();
        // ConnectionManager.RunWebMethod resolves IEServiceLogger to log XamExceptions, so in demo
        // mode those log entries go to EServiceLoggerDemo.
        container.Register<IEServiceLogger, EServiceLoggerDemo>();
        container.Register<IDocument, DocumentDemo>();
        container.Register<IUserOD, UserODDemo>();
        container.Register<IViewManager, ViewManagerDemo>();
        container.Register<IPaymentPlans, PaymentPlansDemo>();
        container.Register<ITreatmentPlan, TreatmentPlanDemo>();
        container.Register<IExamSheet, ExamSheetDemo>();
        container.Register<IMedicalCodes, MedicalCodesDemo>();
				container.Register<IMedicalInfo, MedicalInfoDemo>();
        //The older check-in and mobile web flows' services (part 006's copy of this registration).
        container.Register<Checkin.ICheckinStart, Checkin.CheckinStartDemo>();
        // The Checkin and MobileWeb interfaces share short names with the ones above but are
        // separate types, so the namespace prefix registers them under separate keys.
        container.Register<MobileWeb.IMWLogin, MobileWeb.MWLoginDemo>();
        container.Register<MobileWeb.ISms, MobileWeb.SmsDemo>();
        container.Register<MobileWeb.ISignalProcessing, MobileWeb.SignalProcessingDemo>();
        container.Register<MobileWeb.IPatientInfo, MobileWeb.PatientInfoDemo>();
        container.Register<MobileWeb.IAppointments, MobileWeb.AppointmentsDemo>();
      } else {
        // Live classes call the server; for example, DeviceValidation goes through
        // RenneRen.MobileAppDeviceXsDto.
        container.Register<IMobileAppDevice, MobileAppDevice>();
        container.Register<IDeviceValidation, DeviceValidation>();
        container.Register<ICheckinStart, CheckinStart>();
        container.Register<IMWLogin, MWLogin>();
        container.Register<ISms, Sms>();
        container.Register<ISignalProcessing, SignalProcessing>();
        container.Register<IConnectivity, Connectivity>();
        container.Register<IPatientInfo, PatientInfo>();
				container.Register<IAppointments, Appointments>();
				container.Register<IPerio, Perio>();
        container.Register<IOdCodeScanner, CodeScanner>();
        container.Register<IReportData, ReportData>();
        container.Register<ITwoFactorAuth, TwoFactorAuth>();
        container.Register<ISecurityLogs, SecurityLogs>();
        container.Register<IEServiceLogger, EServiceLogger>();
        container.Register<IDocument, Document>();
        container.Register<IUserOD, UserOD>();
        container.Register<IViewManager, eClipboard.ViewManager>();
        container.Register<IPaymentPlans, PaymentPlans>();
        container.Register<ITreatmentPlan, TreatmentPlan>();
        container.Register<IExamSheet, ExamSheet>();
        container.Register<IMedicalCodes, MedicalCodes>();
				container.Register<IMedicalInfo, MedicalInfo>();
        //The older flows' services (part 006's copy; it names a live Appointments service that no part holds).
        container.Register<Checkin.ICheckinStart, Checkin.CheckinStart>();
        container.Register<MobileWeb.IMWLogin, MobileWeb.MWLogin>();
        container.Register<MobileWeb.ISms, MobileWeb.Sms>();
        container.Register<MobileWeb.ISignalProcessing, MobileWeb.SignalProcessing>();
        container.Register<MobileWeb.IPatientInfo, MobileWeb.PatientInfo>();
      }
    }
  }
}
