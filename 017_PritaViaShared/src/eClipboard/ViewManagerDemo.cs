/*
 * Runs the clinical login flow and the current-patient bubble for eClipboard pages.
 * ValidateClinical picks a password login or a PIN check from PreferenceXamCache state. Before the
 * PIN check it may try biometrics, and after a password login it may show a second popup to create
 * a PIN. TrySetupClinicalPatientDisplay puts a bubble for the current patient on a page and reuses
 * a static cached bubble while the patient stays the same. GetImageSourceForPatNum supplies the
 * bubble's picture, first from the image cache and otherwise from the server, storing what it
 * fetches.
 */
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using Rg.Plugins.Popup.Pages;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard
{
    internal class ViewManagerDemo : DemoAbs, IViewManager
    {
        /// <summary>
        /// Shared by every instance and page. It is rebuilt only when the current patient number
        /// changes, and the tap popup reads its Patient and raw image.
        /// </summary>
        public static PatientSelectedBubbleView CachedPatientSelectedBubble;

        public async Task<bool> ValidateClinical(LoginPopupTypeEnum loginTypeOverride = LoginPopupTypeEnum.AutoDetect)
        {
            // A clinical user who is already logged in skips all prompts unless the caller forces
            // a login type.
            if (Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(true) && loginTypeOverride == LoginPopupTypeEnum.AutoDetect)
            {
                return true;
            }

            // These defaults stay in force unless one of the branches below replaces them.
            var loginType = LoginPopupTypeEnum.CreateLogin;
            string title = "eClipboard Clinical Login";
            string titleAcceptButton = "Login";
            Func<string, string, string, string, Task<bool>> onValidate = null;
            int pinLength = PreferenceXamCache.Inst.PinLength;
            //the two cases for login - Password missing or Either selecting Login or inactive User.
            if (PreferenceXamCache.Inst.CurUserNum <= 0 || (loginTypeOverride == LoginPopupTypeEnum.CreateLogin) || (loginTypeOverride == LoginPopupTypeEnum.ClinicalChange))//Create Password Login
            {
                // The password login runs when no user number is set or the caller forces
                // CreateLogin or ClinicalChange.
                loginType = LoginPopupTypeEnum.CreateLogin;
                onValidate = async (User, Pass, Pin, PinC) =>
                {
                    var success = await Injection.Resolve<IUserOD>().Login(User, Pass);
                    return success;
                };
            }
            //begin pin window
            else if (PreferenceXamCache.Inst.CurUserPINExpirey <= DateTime.Now && !string.IsNullOrWhiteSpace(PreferenceXamCache.Inst.Pin))
            {
                //We are in a clinical bubble sit down that is currently logged in. We want to trigger BioAuth once. If the user failes to login then we show the LoginPopup view.
                if (PreferenceXamCache.Inst.IsBioAuthEnabled)
                {
                    // A successful biometric check extends the PIN expiry by PinExpireyFrequency
                    // minutes from now, for example now plus 15, and skips the popup. A failed
                    // check falls through to the PIN popup.
                    if ((await Injection.Resolve<IBioAuthentication>().TryValidateWithBioAuth(true)).Item1)
                    {
                        PreferenceXamCache.Inst.CurUserPINExpirey = DateTime.Now.AddMinutes(PreferenceXamCache.Inst.PinExpireyFrequency);
                        return true;
                    }
                }

                loginType = LoginPopupTypeEnum.CreatePIN;
                title = "eClipboard Clinical Verification";
                titleAcceptButton = "Verify";
                onValidate = (User, Pass, Pin, PinC) =>
                {
                    // A non-numeric PIN is rejected before VerifyPIN is called, because &&
                    // short-circuits.
                    var success = int.TryParse(Pin, out _) && Injection.Resolve<IUserOD>().VerifyPIN(Pin);
                    return Task.FromResult(success);
                };
            }
            var lpvm = new LoginPopupVM(loginType, title, titleAcceptButton, onValidate, pinLength);
            var loginPage = new LoginPopupView(lpvm);
            // lpvm's result fields are read once this push completes.
            await NavigationManager.Inst.PushModalAsync(loginPage, true);
            // Cancelling returns false and never reaches PIN creation.
            if (lpvm.messageBoxResult == MessageBoxResult.Cancel)
            {
                return false;
            }

            //Creates a new pin for the user if they have no pin and a pin expiry is set, or if the clinical user is changing.
            if ((string.IsNullOrWhiteSpace(PreferenceXamCache.Inst.Pin) && PreferenceXamCache.Inst.PinExpireyFrequency > 0) || loginTypeOverride == LoginPopupTypeEnum.ClinicalChange)
            {
                //create the PIN
                if (lpvm.isValidated)
                {
                    // The PIN popup is offered only after the first popup validated. Its validator
                    // throws on a non-numeric PIN or mismatched entries, and otherwise creates the
                    // PIN with the first popup's user name.
                    loginType = LoginPopupTypeEnum.CreatePINVerify;
                    title = "Create PIN for eClipboard Clinical";
                    titleAcceptButton = "Create";
                    onValidate = (User, Pass, Pin, PinC) =>
                    {
                        var intType = int.TryParse(Pin, out _);
                        var passwordsMatch = Pin == PinC;
                        if (!intType || !passwordsMatch)
                        {
                            throw new Exception("Pin is either in an incorrect format, or doesn't match.");
                        }

                        return Injection.Resolve<IUserOD>().CreatePin(lpvm.UserName, Pass, Pin);
                    };
                    var lpvmPin = new LoginPopupVM(loginType, title, titleAcceptButton, onValidate, pinLength);
                    loginPage = new LoginPopupView(lpvmPin);
                    await NavigationManager.Inst.PushModalAsync(loginPage, true);
                    // If no PIN is created, the user is logged out and the overall result becomes
                    // false, which undoes the earlier password login.
                    if (!lpvmPin.isValidated)
                    {
                        await Injection.Resolve<IUserOD>().Logout();
                        lpvm.isValidated = lpvmPin.isValidated;
                    }
                }
            }
            // Returns the first popup's validation result, which a failed PIN creation may have
            // overwritten.
            return lpvm.isValidated;
        }

        public async Task<bool> TrySetupClinicalPatientDisplay(Page page)
        {
            // Only PageBase pages other than the patient main menu can show the bubble.
            if (!(page is PageBase) || page is Patient.MainMenuPage)
            {
                return false;
            }

            var pageBase = page as PageBase;
            // Only show the patient bubble if we are the clinical version and there is a current patient selected
            var areWClinical = PersistentProperties.AppCur == AlvoNorTarget.Clinical;
            var isClinicalLoggedIn = Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(false);
            var curPatSelected = PreferenceXamCache.Inst.CurPatNum != 0;
            var isByodSession = PersistentProperties.IsByodSession;
            // The bubble needs all four conditions: clinical app, no BYOD session, a selected
            // patient and a logged-in clinical user.
            if (areWClinical && !isByodSession && curPatSelected && isClinicalLoggedIn)
            {
                // The patient and picture are fetched only when nothing is cached or the selected
                // patient has changed.
                if (CachedPatientSelectedBubble == null || CachedPatientSelectedBubble.Patient.PatNum != PreferenceXamCache.Inst.CurPatNum)
                {
                    var curPatient = await Injection.Resolve<Staff.IPatientInfo>().GetPatient(PreferenceXamCache.Inst.CurPatNum);
                    var imageByteImage = await GetImageSourceForPatNum(curPatient.PatNum);
                    CachedPatientSelectedBubble = new PatientSelectedBubbleView(curPatient, imageByteImage);
                }
                // Each page gets its own view built from the cached bubble, and the tap command is
                // set on that view.
                var pt = new PatientSelectedBubbleView(CachedPatientSelectedBubble);
                pt.OnTapCommand = new AsyncCommand(async () =>
                {
                    var pagePopup = new Shared.Pages.Common.PatientSelectedBubbleActionsPopup(CachedPatientSelectedBubble.Patient, page, CachedPatientSelectedBubble.PatientImageRaw);
                    // The actions popup is pushed only if the navigation manager allows it.
                    if (!await NavigationManager.Inst.CanNavigate(pagePopup))
                    {
                        return;
                    }
                    await NavigationManager.Inst.PushPopupAsync(pagePopup, false);
                });
                pageBase.SetButtonTitle(true, pt);
                return true;
            }
            else
            {
                // Any failed condition clears the page's button area and returns false.
                pageBase.SetButtonTitle(false, null);
            }
            return false;
        }

        public async Task<byte[]> GetImageSourceForPatNum(long PatNum)
        {
            Tuple<byte[], string> imageInfo = null;
            var imgBytes = Injection.ResolveCache<ImageCache<long, string>>().GetImageBytes(PatNum);
            var information = Injection.ResolveCache<ImageCache<long, string>>().GetInformation(PatNum);
            // A cache hit needs both bytes and the information tag "PatientImage".
            if (imgBytes != null && information == "PatientImage")
            {
                return imgBytes;
            }

            try
            {
                // Any exception during the server fetch makes the method return null.
                await ConnectionManager.Inst.RunUntilCompletion(async () =>
                {
                    imageInfo = await Injection.Resolve<Staff.IPatientInfo>().GetPatientPicture(PatNum, "");
                });
            }
            catch (Exception)
            {
                return null;
            }

            // When no picture comes back, nothing is cached, so the next call fetches again.
            if (imageInfo == null || imageInfo.Item1 == null)
            {
                return null;
            }
            // The picture is stored with the tag the cache check above looks for, so the next call
            // for this patient is served from the cache.
            Injection.ResolveCache<ImageCache<long, string>>().StoreImage(PatNum, imageInfo.Item1, "PatientImage");
            return imageInfo.Item1;
        }
    }
}
