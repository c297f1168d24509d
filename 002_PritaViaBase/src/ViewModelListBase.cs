using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PritaVia.Base
{
	/// <summary>
	/// This was expected to be needed for Search to show a spinning wheel, but it was not implemented.
	/// This also was used to set the ViewController on a new ViewModel. Nowadays A BaseViewController injection prop is 
	/// done for each case.
	/// </summary>
	public abstract class ViewModelListBase<T1> : ViewModelBase where T1 : class
	{
		/// <summary>
		/// Setting an item opens it in the background. Selections made while one is still opening
		/// are ignored and not stored. OnItemSelected, when set, replaces OpenSecondaryPage, and
		/// the selection then stays set.
		/// </summary>
		public T1 SelectedItem
		{
			get => GetBindableProperty(() => SelectedItem, default(T1));
			set
			{
				if (!_isitemOpening)
				{
					_isitemOpening = true;
					SetBindableProperty(() => SelectedItem, value);
					TaskEx.FireAndForget(async () =>
					{
						try
						{
							bool doClearSelection = false;
							if (OnItemSelected != null)
							{
								await OnItemSelected(value);
							}
							else
							{ doClearSelection = await ViewController.OpenSecondaryPage(value); }

							if (doClearSelection)
								SetBindableProperty(() => SelectedItem, default(T1));
						}
						finally
						{
							_isitemOpening = false;
						}
					});
				}
			}
		}

		public virtual CustomObservableCollection<T1> ListItems
		{
			get => GetBindableProperty(() => ListItems, new CustomObservableCollection<T1>());
			set => SetBindableProperty(() => ListItems, value);
		}

		public ISplitPageController<T1> ViewController;
		public Func<T1, Task> OnItemSelected;

		private bool _isitemOpening;

		public int AddItem(T1 item, bool doSelectItem = true)
		{
			// A null list is replaced before adding.
			ListItems = ListItems ?? new CustomObservableCollection<T1>();
			ListItems.Add(item);

			// Selecting goes through the SelectedItem setter, so the item is also opened.
			if (doSelectItem)
				SelectedItem = item;

			// This returns the new count, which is one more than the added item's index.
			return ListItems.Count;
		}

		/// <summary>
		/// With the class constraint, == here compares references.
		/// </summary>
		public bool WasItemSelected(T1 item) { return SelectedItem == item; }
	}
}
