using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using RenneRen;
using Xamarin.Forms;

namespace Start.Shared
{
  public partial class LoginVM
  {
    ///<summary>Starts the signed-in app for the office's version: the office's web services (demo or real), this office's database of the
    ///app, then the app's first page: the check-in master page (eClipboard, eClipboardClinical) or the staff sign-in (ODMobile). Each
    ///page starts its caches as it opens. Versions 19.2 to 19.4 start the older flow (PritaVia.Shared.Checkin and .MobileWeb, whose calls
    ///reach up to the 19.4 methods; the newer flow's begin at 20.1); it has no clinical app.</summary>
    private async Task<Page> InitializeApp(HqLoginResultX hqResult,bool isOlderFlow=false)
    {
      InjectionInitHelper(new InjectionWeb());
      //The check-in's menu reads it as the first page is built (SaveToStorage saves it again with the rest once the page is built).
      PersistentProperties.HasEClipboardClinicalAccess = hqResult.EClipboardClinicalEnabled;
      switch(PersistentProperties.AppCur)
      {
        case AlvoNorTarget.ODMobile:
          DatabaseAbs.Inst = new TelbeTixDatabase(hqResult.RegKey, hqResult.ClinicNum, hqResult.EConnectorVersion, hqResult.RequestKey);
          await DatabaseAbs.Inst.Initialize();
          return isOlderFlow ? new PritaVia.Shared.MobileWeb.MWLoginPage() : new MWLoginPage();
        case AlvoNorTarget.eClipboardClinical:
          DatabaseAbs.Inst = new eClipboardClinicalDatabase(hqResult.RegKey, hqResult.ClinicNum, hqResult.EConnectorVersion, hqResult.RequestKey);
          await DatabaseAbs.Inst.Initialize();
          return new MasterPage();
        default:
          DatabaseAbs.Inst = new eClipboardDatabase(hqResult.RegKey, hqResult.ClinicNum, hqResult.EConnectorVersion, hqResult.RequestKey);
          await DatabaseAbs.Inst.Initialize();
          return isOlderFlow ? new PritaVia.Shared.Checkin.MasterPage() : new MasterPage();
      }
    }

    private Task<Page> Initialize_Head(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_22_4(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_22_3(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_22_2(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_22_1(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_21_4(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_21_3(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_21_2(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_21_1(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_20_5(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_20_4(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_20_3(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_20_2(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_20_1(HqLoginResultX hqResult) => InitializeApp(hqResult);
    private Task<Page> Initialize_19_4(HqLoginResultX hqResult) => InitializeApp(hqResult,true);
    private Task<Page> Initialize_19_3(HqLoginResultX hqResult) => InitializeApp(hqResult,true);
    private Task<Page> Initialize_19_2(HqLoginResultX hqResult) => InitializeApp(hqResult,true);
  }
}
