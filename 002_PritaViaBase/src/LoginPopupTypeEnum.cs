using Xamarin.Forms;

namespace PritaVia.Base
{
    /// <summary>
    /// None means no login popup should be shown.
    /// </summary>
    public enum LoginPopupTypeEnum
    {
        Login,
        PIN,
        CreatePin,
        None,
        //The same kinds under the names that the view managers of the shared parts give: a user login, a PIN check, a new PIN, and no
        //override (validate the signed-in user).
        UserNormal = Login,
        PinVerify = PIN,
        PinCreate = CreatePin,
        ChangePIN = CreatePin,
        Default = None,
        Validate = None,
        //The names that the pages give: a check before a web request (validate the signed-in user) and the security settings' reset of
        //the PIN (the user's login, then a new PIN).
        WebRequest = None,
        ValidatePIN = CreatePin,
        //The names that the eClipboard pages give the check of the signed-in clinician before a clinical page or action (validate the
        //signed-in user).
        PatientSearch = None,
        LoginPatient = None,
        //The clinician home's modules: none while the clinician's sign-in holds, else the PIN (the login when no user is stored).
        OnConfirm = None
    }
}
