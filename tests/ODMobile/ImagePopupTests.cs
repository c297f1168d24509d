/*
 * Checks that the enlarged image popup shows the given picture and that its background tap command
 * closes it, letting the push task finish.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PritaVia.Base;
using PritaVia.Shared.Pages.Common;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace Tests.ODMobile {
	public class ImagePopupTests {
		[Fact]
		public void EnlargedImage_ShowsThePatientsPicture_AndATapOnTheBackgroundClosesIt() {
			ODMobileApp.Start();
			//As the clinician home opens it: the patient's picture, shown until the popup is closed.
			ImageSource imagePatient=ImageSource.FromStream(() => new MemoryStream(new byte[] { 1,2,3 }));
			ODImagePopupPage page=new ODImagePopupPage(new ODImagePopupVM(),imagePatient);
			Task taskShow=NavigationManager.Inst.PushPopupAsync(page,true);
			// Pump runs the pending push so the popup is on the stack; taskShow is run to its end
			// only after the tap.
			Platform.MainLoop.Pump();
			Assert.Same(page,PopupNavigation.Instance.PopupStack.Last());
			// Single proves the picture is the only Image in row 1 of the grid inside the page's
			// ContentView.
			Image imageShown=((Grid)((ContentView)page.Content).Content).Children.OfType<Image>().Single(x => Grid.GetRow(x)==1);
			Assert.Same(imagePatient,imageShown.Source);
			TapGestureRecognizer tapBackground=(TapGestureRecognizer)((ContentView)page.Content).GestureRecognizers.Single();
			tapBackground.Command.Execute(null);
			Platform.MainLoop.Run(taskShow);
			Assert.Empty(PopupNavigation.Instance.PopupStack);
		}
	}
}
