/*
 * Backs a username and password popup. OkCommand clears the error, runs Validate and then asks the
 * server. Any failure sets an error message and leaves the popup open, while success sets Result
 * to Ok and pops the popup. CancelCommand sets Cancel and pops it.
 */
using System;
using PritaVia.Base;
using WeldaNex;
using RenneRen;

namespace PritaVia.Shared.eClipboard.Patient
{
	[XamPage(11,false)]
	public class ValidateUserVM : ViewModelBase
	{
		public String Username
		{
		  	get { return GetBindableProperty(() => Username); }
		  	set { SetBindableProperty(() => Username, value); }
		}

		public String Password
		{
		  	get { return GetBindableProperty(() => Password,""); }
		  	set { SetBindableProperty(() => Password, value); }
		}

		public IAsyncCommand OkCommand { get {
				return SetCommandReentranceBlockAsync(() => OkCommand, async () => {
					SetError("");
					if(!Validate()) {
						return;
					}
					try {
						if(!await UserAlvoRoDto.ValidateUserForCheckin_19_2_1(Username,Password)) {
							// Throws so that a rejected login reaches the XamException handler and
							// this message is shown.
							throw new XamException("Invalid Username or password.");
						}
					}
					catch(XamException e) {
						SetError(e.Message);
						return;
					}
					catch(Exception) {
						SetError("An error occurred. Check that your device is connected to the Internet.");
						return;
					}
					Result=MessageBoxResult.Ok;
					await NavigationManager.Inst.PopPopupAsync();
				});
			}}

		public IAsyncCommand CancelCommand { get { 
				return SetCommandReentranceBlockAsync(() => CancelCommand, async () => {
					Result=MessageBoxResult.Cancel;
					await NavigationManager.Inst.PopPopupAsync();
				});
			}}

		/// <summary>
		/// Defaults to Cancel, so a popup closed without a successful OK reads as Cancel.
		/// </summary>
		public MessageBoxResult Result=MessageBoxResult.Cancel;
		
	}
}
