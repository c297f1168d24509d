// Stands in for Rg.Plugins.Popup's PopupNavigation (package not served here): the stack of popups shown over the current
// page. The top of PopupStack is the popup in front; the host reads it to show the popup over the page.
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services {
	public class PopupNavigation {
		public static PopupNavigation Instance { get; } = new PopupNavigation();

		private readonly List<PopupPage> _listPopups = new List<PopupPage>();

		///<summary>The popups shown, the first pushed first.</summary>
		public IReadOnlyList<PopupPage> PopupStack {
			get {
				lock(_listPopups) {
					return _listPopups.ToList();
				}
			}
		}

		///<summary>Shows the page over the current page and over earlier popups.</summary>
		public Task PushAsync(PopupPage page, bool animate = true) {
			if(page == null) {
				throw new ArgumentNullException(nameof(page));
			}
			lock(_listPopups) {
				if(_listPopups.Contains(page)) {
					throw new InvalidOperationException("The popup is shown already.");
				}
				_listPopups.Add(page);
			}
			//A popup belongs to no navigation stack; under the application it finds the application's resources.
			if(page.Parent == null && Application.Current != null) {
				page.Parent = Application.Current;
			}
			page.SendAppearing();
			return Task.CompletedTask;
		}

		///<summary>Removes the popup in front.</summary>
		public Task PopAsync(bool animate = true) {
			PopupPage page;
			lock(_listPopups) {
				if(_listPopups.Count == 0) {
					throw new InvalidOperationException("No popup is shown.");
				}
				page = _listPopups[_listPopups.Count - 1];
			}
			return RemovePageAsync(page, animate);
		}

		///<summary>Removes every popup, the front one first.</summary>
		public async Task PopAllAsync(bool animate = true) {
			foreach(PopupPage page in PopupStack.Reverse()) {
				await RemovePageAsync(page, animate);
			}
		}

		///<summary>Removes the given popup wherever it stands in the stack.</summary>
		public Task RemovePageAsync(PopupPage page, bool animate = true) {
			lock(_listPopups) {
				if(!_listPopups.Remove(page)) {
					throw new InvalidOperationException("The popup is not shown.");
				}
			}
			page.SendDisappearing();
			if(page.Parent == Application.Current) {
				page.Parent = null;
			}
			return Task.CompletedTask;
		}
	}
}
