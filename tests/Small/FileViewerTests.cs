/*
 * Starts the mobile app with page navigation and writes a small PDF file to the temp folder. It
 * then pushes a file viewer for that file and checks the page title, the path, and that the view
 * model treats the file as a document that has finished loading.
 */
using System;
using System.IO;
using PritaVia.Base;
using PritaVia.Shared.eClipboard.Common;
using Tests.ODMobile;
using Xunit;

namespace Tests.Small {
	public class FileViewerTests {
		[Fact]
		public void FileViewer_ShowsTheFileUnderItsTitle_APdfAsADocument() {
			ODMobileApp.Start(container => container.Register<IPageNavigation,PageNavigation>());
			string path=Path.Combine(Path.GetTempPath(),"PerioChart.pdf");
			// Only the PDF header is written.
			File.WriteAllText(path,"%PDF-1.4");
			//As the perio exam opens its chart.
			FileViewerPage page=new FileViewerPage(path,DirectoryType.Temp,"Perio Chart");
			// MainLoop.Run waits for the push to finish, so the view model is read once the page
			// is shown.
			Platform.MainLoop.Run(NavigationManager.Inst.PushAsync(page));
			FileViewerVM vm=(FileViewerVM)page.BindingContext;
			Assert.Equal("Perio Chart",page.Title);
			Assert.Equal(path,vm.LocalFilePath);
			Assert.True(vm.IsDocument);
			Assert.False(vm.IsFormLoading);
		}
	}
}
