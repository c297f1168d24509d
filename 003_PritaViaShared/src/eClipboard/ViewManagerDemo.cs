using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.eClipboard;
using PritaVia.Shared.eClipboard.Common;
using PritaVia.Shared.eClipboard.Patient;
using PritaVia.Shared.eClipboard.Staff;
using PritaVia.Shared.Pages.Common;
using RenneRen;
using Xamarin.Forms;

namespace PritaVia.Shared.eClipboard
{
	/// <summary>Handles all functionality that deals directly with the UI.</summary>
	class ViewManagerDemo : DemoAbs, IViewManager
	{
		/// <summary>
		/// One bubble is shared across all pages and rebuilt only when the selected patient
		/// changes; each page gets its own copy of it.
		/// </summary>
		public static PatientSelectedBubbleView CachedPatientSelectedBubble = null;

		/// <summary>
		/// Returns true when a clinical user is signed in or has just signed in or verified.
		/// Passing any override forces the popup even if someone is already signed in.
		/// </summary>
		public async Task<bool> ValidateClinical(LoginPopupTypeEnum loginTypeOverride = LoginPopupTypeEnum.None)
		{
			if (Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(true) && loginTypeOverride == LoginPopupTypeEnum.None)
			{
				return true;
			}
			var loginType = LoginPopupTypeEnum.UserNormal;
			string headerText = "eClipboard Clinical Login";
			string confirmText = "Login";
			Func<string, string, string, string, Task<bool>> loginFunction = null;
			var pinLength = PreferenceXamCache.Inst.PinLength;
			// A full user/password login is shown when no user is remembered or the override asks
			// for it. PinCreate always goes this way, so the user proves who they are before a new
			// PIN is made.
			if (!(PreferenceXamCache.Inst.CurUserNum > 0 && loginTypeOverride != LoginPopupTypeEnum.UserNormal) || loginTypeOverride == LoginPopupTypeEnum.PinCreate)
			{
				loginType = LoginPopupTypeEnum.UserNormal;
				var isInitialLogin = !Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(false);
				loginFunction = (User, Pass, Pin, PinC) =>
				{
					//  This is to validate if the username and password is correct. There is no need for PIN when logging in, it only verifies User and Pass
					return Injection.Resolve<IUserOD>().Login(User, Pass, isInitialLogin);
				};
			}
			else if (PreferenceXamCache.Inst.CurUserPINExpirey <= DateTime.Now && !string.IsNullOrWhiteSpace(PreferenceXamCache.Inst.Pin))
			{
				// A successful biometric check stands in for the PIN and restarts the expiry
				// window without showing the popup. A failed or skipped check falls through to the
				// PIN popup.
				if (PreferenceXamCache.Inst.IsBioAuthEnabled)
				{
					var result = await Injection.Resolve<IBioAuthentication>().TryValidateWithBioAuth(true);
					if (result.Item1)
					{
						PreferenceXamCache.Inst.CurUserPINExpirey = DateTime.Now.AddMinutes(PreferenceXamCache.Inst.PinExpireyFrequency);
						return true;
					}
				}
				// Reached only when the PIN has expired and one is stored. If the PIN has not
				// expired, the popup still opens as a normal user login.
				loginType = LoginPopupTypeEnum.PinVerify;
				headerText = "eClipboard Clinical Verification";
				confirmText = "Verify";
				loginFunction = (User, Pass, Pin, PinC) =>
				{
					//  This will compare the PIN in the XAM (They SHOULD be the same) and the PIN provided in the popup. It will verify they are same.
					return Task.FromResult(int.TryParse(Pin, out var i) && Injection.Resolve<IUserOD>().VerifyPIN(Pin));
				};
			}

			var lpvm = new LoginPopupVM(loginType, headerText, confirmText, loginFunction, pinLength);
			var lpv = new LoginPopupView(lpvm);
			await NavigationManager.Inst.PushModalAsync(lpv, true);
			// The popup call is awaited, so its result can be read straight after it. A cancel
			// ends here, before any PIN creation step.
			if (lpvm.messageBoxResult == MessageBoxResult.Cancel)
			{
				return false;
			}
			// A second popup for creating a PIN follows only a validated login, and only when no
			// PIN is stored and PINs can expire, or when PinCreate was asked for.
			if (((string.IsNullOrWhiteSpace(PreferenceXamCache.Inst.Pin) && PreferenceXamCache.Inst.PinExpireyFrequency > 0) || loginTypeOverride == LoginPopupTypeEnum.PinCreate) && lpvm.isValidated)
			{
				loginType = LoginPopupTypeEnum.PinCreate;
				headerText = "Create PIN for eClipboard Clinical";
				confirmText = "Create";
				loginFunction = (User, Pass, Pin, PinC) =>
				{
					var isPinOnlyNumbers = int.TryParse(Pin, out var i);
					var doesPinMatch = Pin == PinC;
					if (!isPinOnlyNumbers || !doesPinMatch)
					{
						// Throwing here is how a mismatched or non-numeric PIN gets reported back
						// to the popup.
						throw new Exception("Pin is either in an incorrect format, or doesn't match.");
					}
					return Injection.Resolve<IUserOD>().CreatePin(lpvm.UserName, Pass, Pin);
				};
				var lpvm2 = new LoginPopupVM(loginType, headerText, confirmText, loginFunction, pinLength);
				lpv = new LoginPopupView(lpvm2);
				await NavigationManager.Inst.PushModalAsync(lpv, true);
				
				// If Pin Creation fails (if the pin is invalid) We log the user out and render them as not "validated"
				if (!lpvm2.isValidated)
				{
					await Injection.Resolve<IUserOD>().Logout();
					// A failed PIN creation ends the whole sign-in as failed, even though the
					// login before it succeeded.
					lpvm.isValidated = lpvm2.isValidated;
				}
			}

			return lpvm.isValidated;
		}

		/// <summary>
		/// Shows the patient bubble on clinical pages and removes it and the right menu on all
		/// others. Returns true only when the bubble was shown.
		/// </summary>
		public async Task<bool> TrySetupClinicalPatientDisplay(Page page)
		{

			if (!(page is PageBase) || page is MainMenuPage)
			{
				return false;
			}
			// See if the page is a Clinical Page
			bool isClinicalPage = false;
			var pageBase = (PageBase)page;
			if (pageBase.IsClinical)
			{
				isClinicalPage = true;
			}
			else
			{
				try
				{
					// Pages not flagged as clinical are judged by XamPageAttribute on their
					// BindingContext type. A missing attribute or a null context throws and counts
					// as not clinical.
					var clinicalAttribute = (XamPageAttribute)Attribute.GetCustomAttribute(page.BindingContext.GetType(), typeof(XamPageAttribute));
					isClinicalPage = clinicalAttribute.IsClinical;
				}
				catch (Exception)
				{
					return false;
				}
			}
			if (!isClinicalPage)
			{
				return false;
			}

			// If it's either not eClipboard, not a Clinical page, no user is logged in and no patient is selected, don't display the patient info bubble.
			var isEClipboard = PersistentProperties.AppCur == AlvoNorTarget.EClipboard;
			var isClinicianLoggedIn = Injection.Resolve<IUserOD>().IsClinicalUserLoggedIn(false);
			var isPatientSelected = PreferenceXamCache.Inst.CurPatNum != 0;
			var isBYOD = PersistentProperties.IsByodSession;
			if (isEClipboard && !isBYOD && isPatientSelected && isClinicianLoggedIn)
			{
				if (CachedPatientSelectedBubble == null || CachedPatientSelectedBubble.Patient.PatNum != PreferenceXamCache.Inst.CurPatNum)
				{
					var patientCur = await Injection.Resolve<IPatientInfo>().GetPatient(PreferenceXamCache.Inst.CurPatNum);
					var patientImageRaw = await GetImageSourceForPatNum(patientCur.PatNum);
					CachedPatientSelectedBubble = new PatientSelectedBubbleView(patientCur, patientImageRaw);
				}
				// Every page gets its own view built from the cached one, so pages do not share a
				// single view.
				var bubbleView = new PatientSelectedBubbleView(CachedPatientSelectedBubble);

				bubbleView.OnTapCommand = new AsyncCommand(async () =>
				{
					ContentViewBase patientMenuFlyout = new PatientSelectedActionsFlyoutView(CachedPatientSelectedBubble.Patient, pageBase);
					pageBase.SlideMenu.RightMenuBody = patientMenuFlyout;
					pageBase.SlideMenu.RightMenuContext = patientMenuFlyout.BindingContext;
					await Injection.Resolve<IViewManager>().SetSlideMenuState(SlideMenuState.RightMenu);
				});

				// Set the button title
				pageBase.SetButtonTitle(true, bubbleView);
				return true;
			}
			else
			{
				// If this page is the not a slide menu, or there's just no patient, we need to "indicate" that we don't want patient info to be visible anymore.
				pageBase.SetButtonTitle(false, null);
				// Set the slide menu content to be null so that it's not available
				pageBase.SlideMenu.RightMenuBody = null;
				return false;
			}
		}

		/// <summary>
		/// Attempts to retrieve the patient image for the patient with the passed-in PatNum. If no patient is present, then null.
		/// </summary>
		/// <param name="PatNum"></param>
		/// <returns></returns>
		public async Task<byte[]> GetImageSourceForPatNum(long PatNum)
		{
			Tuple<byte[], string> imageInfo = null;
			var memoryStream = Injection.ResolveCache<ImageCache<long, string>>().GetImageBytes(PatNum);
			var info = Injection.ResolveCache<ImageCache<long, string>>().GetInformation(PatNum);
			if (memoryStream != null && info == "PatientImage")
			{
				return memoryStream;
			}
			try
			{
				await ConnectionManager.Inst.RunUntilCompletion(async () =>
				{
					imageInfo = await Injection.Resolve<IPatientInfo>().GetPatientPicture(PatNum, "");
				});
			}
			catch (Exception)
			{
				// Any failure to fetch gives null, so the patient bubble still shows without a
				// picture.
				return null;
			}
			if (imageInfo == null || imageInfo.Item1 == null)
			{
				return null;
			}
			Injection.ResolveCache<ImageCache<long, string>>().StoreImage(PatNum, imageInfo.Item1, "PatientImage");
			return imageInfo.Item1;
		}

		/// <summary>
		/// Asking for a menu that is already open, or for Closed, closes all menus, so the same
		/// call works as a toggle. Returns the resulting state, or Closed when the top page is not
		/// a PageBase.
		/// </summary>
		public async Task<SlideMenuState> SetSlideMenuState(SlideMenuState slideMenuState)
		{
			//  Get our top-most SlideMenu page.
			var page = NavigationManager.Inst.GetTopPage();
			if (page is PageBase pageBase)
			{
				//  If the menus should be closed, or the requested menu is already open, then close the menus.
				if (slideMenuState.HasFlag(SlideMenuState.Closed) || pageBase.SlideMenu.MenuState.HasFlag(slideMenuState))
				{
					await pageBase.SlideMenu.CloseMenus();
					return pageBase.SlideMenu.MenuState;
				}
				//  If we want to open the right menu
				if (slideMenuState.HasFlag(SlideMenuState.RightMenu))
				{
					await pageBase.SlideMenu.OpenRightMenu();
				}
				//  If we want to open the left menu as well
				if (slideMenuState.HasFlag(SlideMenuState.LeftMenu))
				{
					await pageBase.SlideMenu.OpenLeftMenu();
				}
				return pageBase.SlideMenu.MenuState;
			}
			return SlideMenuState.Closed;
		}


		public void RefreshMasterFlyout()
		{
			var currentMasterDetailPage = NavigationManager.Inst.GetMasterDetailPage();
			if (currentMasterDetailPage == null)
			{
				return;
			}
			if (currentMasterDetailPage.Master?.BindingContext is MainMenuVM)
			{
				var mainMenuVM = (MainMenuVM)currentMasterDetailPage.Master?.BindingContext;
				mainMenuVM.RefreshMenuItems();
			}
		}
	}
}
