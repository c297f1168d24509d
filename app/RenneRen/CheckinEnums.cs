using System;

namespace RenneRen {
	///<summary>The second factors that the office offers a patient at check-in (CheckinX.TwoFactorAuthOptions); the page shows a choice for each flag set.</summary>
	[Flags]
	public enum AvailableTwoFactorMethods {
		None=0,
		SmsAvailable=1,
		EmailAvailable=2,
		Sms=SmsAvailable,
		Email=EmailAvailable,
	}

	///<summary>A picture that the office asks for at check-in (CheckinX.ListImageCaptures): the page lists it under Header with Instructions, and the taken picture goes back in ImageBytes.</summary>
	public class ImageCaptureX : XamModel {
		public string Header { get; set; }
		public string Instructions { get; set; }
		public byte[] ImageBytes { get; set; }
	}
}
