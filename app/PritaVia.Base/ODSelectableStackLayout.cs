/*
 * Shows one tappable row per item of SelectableItemsSource and rebuilds every row from scratch
 * whenever the source, the template, ShowSelectionArrow or the contents of an observable source
 * change. Each row is a Grid whose binding context is its item, holding the template's view and,
 * when ShowSelectionArrow is set, a ">" label. A tap on a row passes its item to Select, which
 * sets SelectedItem and runs ItemSelectedCommand. ColumnSpacing is read only while rows are built,
 * so a new value shows at the next rebuild.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace PritaVia.Base {
	///<summary>A short list without scrolling: one row per item of SelectableItemsSource, drawn with SelectableItemDataTemplate. While
	///IsSelectionEnabled a tap selects the row's item (SelectedItem, ItemSelectedCommand); ShowSelectionArrow adds an arrow to each row.</summary>
	public class ODSelectableStackLayout : StackLayout {
		public static readonly BindableProperty SelectableItemsSourceProperty=BindableProperty.Create(nameof(SelectableItemsSource),typeof(IEnumerable),typeof(ODSelectableStackLayout),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODSelectableStackLayout)bindable).OnItemsSourceChanged((IEnumerable)oldValue,(IEnumerable)newValue));
		public static readonly BindableProperty SelectableItemDataTemplateProperty=BindableProperty.Create(nameof(SelectableItemDataTemplate),typeof(DataTemplate),typeof(ODSelectableStackLayout),null,
			propertyChanged:(bindable,oldValue,newValue) => ((ODSelectableStackLayout)bindable).MakeRows());
		/// <summary>
		/// TwoWay, so the item picked by a tap in Select flows back to the bound view model.
		/// </summary>
		public static readonly BindableProperty SelectedItemProperty=BindableProperty.Create(nameof(SelectedItem),typeof(object),typeof(ODSelectableStackLayout),null,BindingMode.TwoWay);
		public static readonly BindableProperty ItemSelectedCommandProperty=BindableProperty.Create(nameof(ItemSelectedCommand),typeof(ICommand),typeof(ODSelectableStackLayout),null);
		/// <summary>
		/// Defaults to true, so rows are selectable unless a page turns it off.
		/// </summary>
		public static readonly BindableProperty IsSelectionEnabledProperty=BindableProperty.Create(nameof(IsSelectionEnabled),typeof(bool),typeof(ODSelectableStackLayout),true);
		public static readonly BindableProperty ShowSelectionArrowProperty=BindableProperty.Create(nameof(ShowSelectionArrow),typeof(bool),typeof(ODSelectableStackLayout),false,
			propertyChanged:(bindable,oldValue,newValue) => ((ODSelectableStackLayout)bindable).MakeRows());
		public static readonly BindableProperty ColumnSpacingProperty=BindableProperty.Create(nameof(ColumnSpacing),typeof(double),typeof(ODSelectableStackLayout),6.0);

		public IEnumerable SelectableItemsSource { get => (IEnumerable)GetValue(SelectableItemsSourceProperty); set => SetValue(SelectableItemsSourceProperty,value); }
		public DataTemplate SelectableItemDataTemplate { get => (DataTemplate)GetValue(SelectableItemDataTemplateProperty); set => SetValue(SelectableItemDataTemplateProperty,value); }
		public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty,value); }
		public ICommand ItemSelectedCommand { get => (ICommand)GetValue(ItemSelectedCommandProperty); set => SetValue(ItemSelectedCommandProperty,value); }
		public bool IsSelectionEnabled { get => (bool)GetValue(IsSelectionEnabledProperty); set => SetValue(IsSelectionEnabledProperty,value); }
		public bool ShowSelectionArrow { get => (bool)GetValue(ShowSelectionArrowProperty); set => SetValue(ShowSelectionArrowProperty,value); }
		///<summary>The space between a row and its arrow.</summary>
		public double ColumnSpacing { get => (double)GetValue(ColumnSpacingProperty); set => SetValue(ColumnSpacingProperty,value); }

		/// <summary>
		/// The old collection is unhooked before the new one is hooked; otherwise changes to a list
		/// no longer shown would still rebuild the rows.
		/// </summary>
		private void OnItemsSourceChanged(IEnumerable oldValue,IEnumerable newValue) {
			if(oldValue is INotifyCollectionChanged oldCollection) {
				oldCollection.CollectionChanged-=OnCollectionChanged;
			}
			if(newValue is INotifyCollectionChanged newCollection) {
				newCollection.CollectionChanged+=OnCollectionChanged;
			}
			MakeRows();
		}

		/// <summary>
		/// Any change, whether an add, remove, move or reset, rebuilds all rows instead of applying
		/// the change in e.
		/// </summary>
		private void OnCollectionChanged(object sender,NotifyCollectionChangedEventArgs e) {
			MakeRows();
		}

		private void MakeRows() {
			// Clearing comes before the null checks, so a null source or template leaves the
			// layout empty.
			Children.Clear();
			if(SelectableItemsSource==null || SelectableItemDataTemplate==null) {
				return;
			}
			foreach(object item in SelectableItemsSource) {
				// The template's root must be a View; any other root makes this cast throw.
				View view=(View)SelectableItemDataTemplate.CreateContent();
				view.BindingContext=item;
				// The content column is Star and takes the width left over by the Auto arrow
				// column. For example, with the default spacing of 6, the arrow sits 6 units right
				// of the content.
				Grid row=new Grid { ColumnSpacing=ColumnSpacing,BindingContext=item };
				row.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Star });
				row.Children.Add(view,0,0);
				if(ShowSelectionArrow) {
					row.ColumnDefinitions.Add(new ColumnDefinition { Width=GridLength.Auto });
					row.Children.Add(new Label { Text=">",VerticalOptions=LayoutOptions.Center },1,0);
				}
				TapGestureRecognizer tap=new TapGestureRecognizer();
				// Each foreach iteration has its own item variable, so each row's handler selects
				// its own item.
				tap.Tapped+=(sender,e) => Select(item);
				row.GestureRecognizers.Add(tap);
				Children.Add(row);
			}
		}

		/// <summary>
		/// When selection is off, a tap changes nothing and runs no command. Tapping the selected
		/// row again leaves SelectedItem as it is but still runs the command.
		/// </summary>
		private void Select(object item) {
			if(!IsSelectionEnabled) {
				return;
			}
			SelectedItem=item;
			if(ItemSelectedCommand?.CanExecute(item)==true) {
				ItemSelectedCommand.Execute(item);
			}
		}
	}
}
