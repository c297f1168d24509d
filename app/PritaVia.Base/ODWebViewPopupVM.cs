namespace PritaVia.Base {
	///<summary>The view model of ODWebViewPopupView: the page or file shown, and Done, which closes the popup.</summary>
	public class ODWebViewPopupVM : ViewModelBase {
		public string Path { get => GetBindableProperty(() => Path,default(string)); set => SetBindableProperty(() => Path,value); }

		public ODWebViewPopupVM(string path) {
			Path=path;
		}

		public IAsyncCommand OkCommand => SetCommandReentranceBlockAsync(() => OkCommand,async () => {
			await NavigationManager.Inst.PopPopupAsync();
		});
	}
}
