using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace PritaVia.Base {
	///<summary>An ObservableCollection that can add many items with one change notice, and tell its lists that an item's content changed.</summary>
	public class CustomObservableCollection<T> : ObservableCollection<T> {
		public CustomObservableCollection() {
		}

		public CustomObservableCollection(IEnumerable<T> collection) : base(collection) {
		}

		///<summary>Adds the items and raises one Reset notice.</summary>
		public void AddRange(IEnumerable<T> items) {
			CheckReentrancy();
			foreach(T item in items) {
				Items.Add(item);
			}
			OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
			OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}

		///<summary>Tells the lists showing the item to draw it again (replaced by itself).</summary>
		public void ReportItemChanged(T item) {
			int index=IndexOf(item);
			if(index<0) {
				return;
			}
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,item,item,index));
		}
	}
}
