using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>Base of the app's views: the toolbar items that the page showing the view takes over (EmptyContentPage, SplitPage), and
	///PropertyChanged raised also for the properties worked out from a changed one (ODBindableProperty).</summary>
	public class ContentViewBase : ContentView {
		///<summary>The toolbar items of the view, set in its XAML.</summary>
		public IList<ToolbarItem> ListToolbarItems { get; }=new List<ToolbarItem>();

		///<summary>Loads the view's data when it is first shown.</summary>
		public virtual void DoLaunchLoad() {
		}

		///<summary>Loads the view's data again.</summary>
		public virtual void Refresh() {
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName=null) {
			base.OnPropertyChanged(propertyName);
			ODBindablePropertyAttribute.RaiseDependents(this,propertyName,x => base.OnPropertyChanged(x));
		}
	}
}
