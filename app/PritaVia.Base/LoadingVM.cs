namespace PritaVia.Base {
	///<summary>The view model of the LoadingPage: the text shown while waiting.</summary>
	public class LoadingVM : ViewModelBase {
		public string Prompt { get => GetBindableProperty(() => Prompt,"Loading..."); set => SetBindableProperty(() => Prompt,value); }
	}
}
