using System.Collections;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>The app's list: a selection runs ItemSelectedCommand with the item; with InfiniScrollOption on, the last row appearing loads
	///more (InfiniScrollLoadCommand) while IsContentAvailableInfiniScroll; DoStartListAtBottom starts the list at its end (a conversation).</summary>
	public class ODListView : ListView {
		public static readonly BindableProperty ItemSelectedCommandProperty=BindableProperty.Create(nameof(ItemSelectedCommand),typeof(ICommand),typeof(ODListView),null);
		public static readonly BindableProperty IsSwipeEnabledProperty=BindableProperty.Create(nameof(IsSwipeEnabled),typeof(bool),typeof(ODListView),false);
		public static readonly BindableProperty InfiniScrollOptionProperty=BindableProperty.Create(nameof(InfiniScrollOption),typeof(ListViewInfiniScrollOption),typeof(ODListView),ListViewInfiniScrollOption.None);
		public static readonly BindableProperty InfiniScrollLoadCommandProperty=BindableProperty.Create(nameof(InfiniScrollLoadCommand),typeof(ICommand),typeof(ODListView),null);
		public static readonly BindableProperty IsContentAvailableInfiniScrollProperty=BindableProperty.Create(nameof(IsContentAvailableInfiniScroll),typeof(bool),typeof(ODListView),true);
		public static readonly BindableProperty ItemsPerPageProperty=BindableProperty.Create(nameof(ItemsPerPage),typeof(int),typeof(ODListView),50);
		public static readonly BindableProperty DoStartListAtBottomProperty=BindableProperty.Create(nameof(DoStartListAtBottom),typeof(bool),typeof(ODListView),false);

		public ICommand ItemSelectedCommand { get => (ICommand)GetValue(ItemSelectedCommandProperty); set => SetValue(ItemSelectedCommandProperty,value); }
		///<summary>Whether the rows (ODSwipeItemView) can be swiped open.</summary>
		public bool IsSwipeEnabled { get => (bool)GetValue(IsSwipeEnabledProperty); set => SetValue(IsSwipeEnabledProperty,value); }
		public ListViewInfiniScrollOption InfiniScrollOption { get => (ListViewInfiniScrollOption)GetValue(InfiniScrollOptionProperty); set => SetValue(InfiniScrollOptionProperty,value); }
		public ICommand InfiniScrollLoadCommand { get => (ICommand)GetValue(InfiniScrollLoadCommandProperty); set => SetValue(InfiniScrollLoadCommandProperty,value); }
		public bool IsContentAvailableInfiniScroll { get => (bool)GetValue(IsContentAvailableInfiniScrollProperty); set => SetValue(IsContentAvailableInfiniScrollProperty,value); }
		///<summary>How many rows a load brings.</summary>
		public int ItemsPerPage { get => (int)GetValue(ItemsPerPageProperty); set => SetValue(ItemsPerPageProperty,value); }
		public bool DoStartListAtBottom { get => (bool)GetValue(DoStartListAtBottomProperty); set => SetValue(DoStartListAtBottomProperty,value); }
		///<summary>Set when the list gets other items (another conversation): the next items shown start at the list's start position again.</summary>
		public bool DoResetScroll { get; set; }=true;

		///<summary>The pages set the caching strategy as an attribute, which the XAML compiler takes as a constructor argument only for
		///ListView itself; here it is set as the list's own strategy, which the list's renderer reads when it is made.</summary>
		public new ListViewCachingStrategy CachingStrategy {
			get => base.CachingStrategy;
			set => typeof(ListView).GetProperty(nameof(ListView.CachingStrategy)).SetValue(this,value);
		}

		public ODListView() : this(ListViewCachingStrategy.RecycleElement) {
		}

		public ODListView(ListViewCachingStrategy cachingStrategy) : base(cachingStrategy) {
			ItemSelected+=(sender,e) => {
				if(e.SelectedItem!=null && ItemSelectedCommand?.CanExecute(e.SelectedItem)==true) {
					ItemSelectedCommand.Execute(e.SelectedItem);
				}
			};
			ItemAppearing+=(sender,e) => {
				if(InfiniScrollOption==ListViewInfiniScrollOption.None || !IsContentAvailableInfiniScroll || !(ItemsSource is IList list) || list.Count==0) {
					return;
				}
				object itemAtEnd=(InfiniScrollOption==ListViewInfiniScrollOption.Top ? list[0] : list[list.Count-1]);
				if(e.Item==itemAtEnd && InfiniScrollLoadCommand?.CanExecute(null)==true) {
					InfiniScrollLoadCommand.Execute(null);
				}
			};
		}

		protected override void OnPropertyChanged(string propertyName=null) {
			base.OnPropertyChanged(propertyName);
			if(propertyName!=nameof(ItemsSource) || !DoResetScroll || !(ItemsSource is IEnumerable items)) {
				return;
			}
			object itemStart=DoStartListAtBottom ? items.Cast<object>().LastOrDefault() : items.Cast<object>().FirstOrDefault();
			if(itemStart!=null) {
				ScrollTo(itemStart,DoStartListAtBottom ? ScrollToPosition.End : ScrollToPosition.Start,false);
				DoResetScroll=false;
			}
		}
	}
}
