/*
 * Shows a table made of a header grid stacked over a ListView. Changes to the columns, font size
 * or header look rerun MakeGrid, which rebuilds the header cells and the row template and then
 * calls ShowRows. A change to ItemsSource reruns only ShowRows, which hands the list a copy of the
 * items, sorted by the chosen column. _columnSorted and _sortingOrder carry the sort between
 * rebuilds, header taps change them through SortBy, and GetValue reads each row's value for the
 * sort.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms.DataGrid {
	///<summary>A table: a header row with the Columns' titles over a list of the ItemsSource's rows, one cell per column. A tap on the header
	///of a column that allows sorting sorts the rows by it, ascending, then descending.</summary>
	public class DataGrid : Grid {
		/// <summary>
		/// A new ItemsSource only reruns ShowRows, so the current sort is applied to the new items
		/// without rebuilding the header.
		/// </summary>
		public static readonly BindableProperty ItemsSourceProperty=BindableProperty.Create(nameof(ItemsSource),typeof(IEnumerable),typeof(DataGrid),null,
			propertyChanged:(bindable,oldValue,newValue) => ((DataGrid)bindable).ShowRows());
		public static readonly BindableProperty ColumnsProperty=BindableProperty.Create(nameof(Columns),typeof(ColumnCollection),typeof(DataGrid),null,
			propertyChanged:(bindable,oldValue,newValue) => ((DataGrid)bindable).MakeGrid());
		public static readonly BindableProperty FontSizeProperty=BindableProperty.Create(nameof(FontSize),typeof(double),typeof(DataGrid),13.0,
			propertyChanged:(bindable,oldValue,newValue) => ((DataGrid)bindable).MakeGrid());
		public static readonly BindableProperty ActiveRowColorProperty=BindableProperty.Create(nameof(ActiveRowColor),typeof(Color),typeof(DataGrid),Color.LightGray);
		public static readonly BindableProperty HeaderBackgroundProperty=BindableProperty.Create(nameof(HeaderBackground),typeof(Color),typeof(DataGrid),Color.White,
			propertyChanged:(bindable,oldValue,newValue) => ((DataGrid)bindable).MakeGrid());
		public static readonly BindableProperty BorderColorProperty=BindableProperty.Create(nameof(BorderColor),typeof(Color),typeof(DataGrid),Color.Black,
			propertyChanged:(bindable,oldValue,newValue) => ((DataGrid)bindable).MakeGrid());
		/// <summary>
		/// The list's row height is set directly, with no rebuild; the constructor copies the
		/// default of 40.
		/// </summary>
		public static readonly BindableProperty RowHeightProperty=BindableProperty.Create(nameof(RowHeight),typeof(int),typeof(DataGrid),40,
			propertyChanged:(bindable,oldValue,newValue) => ((DataGrid)bindable)._listView.RowHeight=(int)newValue);
		public static readonly BindableProperty HeaderHeightProperty=BindableProperty.Create(nameof(HeaderHeight),typeof(int),typeof(DataGrid),40,
			propertyChanged:(bindable,oldValue,newValue) => ((DataGrid)bindable).MakeGrid());
		public static readonly BindableProperty HeaderLabelStyleProperty=BindableProperty.Create(nameof(HeaderLabelStyle),typeof(Style),typeof(DataGrid),null,
			propertyChanged:(bindable,oldValue,newValue) => ((DataGrid)bindable).MakeGrid());

		public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty,value); }
		public ColumnCollection Columns { get => (ColumnCollection)GetValue(ColumnsProperty); set => SetValue(ColumnsProperty,value); }
		public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty,value); }
		///<summary>The colour of the row tapped.</summary>
		public Color ActiveRowColor { get => (Color)GetValue(ActiveRowColorProperty); set => SetValue(ActiveRowColorProperty,value); }
		public Color HeaderBackground { get => (Color)GetValue(HeaderBackgroundProperty); set => SetValue(HeaderBackgroundProperty,value); }
		public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty,value); }
		public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty,value); }
		public int HeaderHeight { get => (int)GetValue(HeaderHeightProperty); set => SetValue(HeaderHeightProperty,value); }
		public Style HeaderLabelStyle { get => (Style)GetValue(HeaderLabelStyleProperty); set => SetValue(HeaderLabelStyleProperty,value); }

		private readonly ListView _listView;
		/// <summary>
		/// Its background is set to BorderColor in MakeGrid, so the 1-unit column gaps and the
		/// bottom padding show as border lines between and under the header cells.
		/// </summary>
		private readonly Grid _gridHeader=new Grid { ColumnSpacing=1,Padding=new Thickness(0,0,0,1) };
		private DataGridColumn _columnSorted;
		private SortingOrder _sortingOrder=SortingOrder.None;

		public DataGrid() : this(ListViewCachingStrategy.RetainElement) {
		}

		public DataGrid(ListViewCachingStrategy cachingStrategy) {
			RowSpacing=0;
			// Rows are not coloured when they are made; a row takes ActiveRowColor only on the
			// next selection event.
			_listView=new ListView(cachingStrategy) { RowHeight=RowHeight,SeparatorVisibility=SeparatorVisibility.None };
			_listView.ItemSelected+=(sender,e) => {
				foreach(ViewCell cell in _listView.TemplatedItems.OfType<ViewCell>()) {
					// The null check keeps unbound cells from matching when the selection is
					// cleared and SelectedItem is null.
					bool isActive=(cell.BindingContext!=null && cell.BindingContext==e.SelectedItem);
					((Grid)cell.View).Children.ToList().ForEach(x => x.BackgroundColor=isActive ? ActiveRowColor : BackgroundColor);
				}
			};
			// The header row sizes to its content, and the list fills the rest of the height.
			RowDefinitions.Add(new RowDefinition { Height=GridLength.Auto });
			RowDefinitions.Add(new RowDefinition { Height=GridLength.Star });
			Children.Add(_gridHeader,0,0);
			Children.Add(_listView,0,1);
		}

		private void MakeGrid() {
			// With no Columns, the header is emptied and each row's grid has no cells.
			List<DataGridColumn> listColumns=Columns?.ToList() ?? new List<DataGridColumn>();
			_gridHeader.Children.Clear();
			_gridHeader.ColumnDefinitions.Clear();
			_gridHeader.BackgroundColor=BorderColor;
			_gridHeader.HeightRequest=HeaderHeight;
			for(int i=0;i<listColumns.Count;i++) {
				DataGridColumn column=listColumns[i];
				_gridHeader.ColumnDefinitions.Add(new ColumnDefinition { Width=column.Width });
				// For example, a column sorted ascending is titled "Fee ▲" and then "Fee ▼";
				// unsorted columns get no mark.
				string sortMark=(column==_columnSorted && _sortingOrder!=SortingOrder.None) ? (_sortingOrder==SortingOrder.Ascendant ? " ▲" : " ▼") : "";
				Label label=new Label { Text=column.Title+sortMark,FontSize=FontSize,FontAttributes=FontAttributes.Bold,Style=HeaderLabelStyle };
				ContentView headerCell=new ContentView { BackgroundColor=HeaderBackground,Content=label };
				if(column.SortingEnabled) {
					TapGestureRecognizer tap=new TapGestureRecognizer();
					// The handler captures this iteration's column, so each header sorts by its
					// own column.
					tap.Tapped+=(sender,e) => SortBy(column);
					headerCell.GestureRecognizers.Add(tap);
				}
				_gridHeader.Children.Add(headerCell,i,0);
			}
			_listView.ItemTemplate=new DataTemplate(() => {
				// As in the header, BorderColor shows through the 1-unit gaps and the bottom
				// padding, drawing the cell borders.
				Grid gridRow=new Grid { ColumnSpacing=1,BackgroundColor=BorderColor,Padding=new Thickness(0,0,0,1) };
				for(int i=0;i<listColumns.Count;i++) {
					gridRow.ColumnDefinitions.Add(new ColumnDefinition { Width=listColumns[i].Width });
					Label label=new Label { FontSize=FontSize,VerticalTextAlignment=TextAlignment.Center,BackgroundColor=BackgroundColor,Padding=new Thickness(2,0) };
					// With no PropertyName, the cell binds to the item itself; the default
					// StringFormat "{0}" shows the value unchanged.
					label.SetBinding(Label.TextProperty,new Binding(listColumns[i].PropertyName ?? ".",stringFormat:listColumns[i].StringFormat));
					gridRow.Children.Add(label,i,0);
				}
				return new ViewCell { View=gridRow };
			});
			ShowRows();
		}

		private void SortBy(DataGridColumn column) {
			// Example: the first tap on column A sorts ascending and a second tap on A sorts
			// descending. A third tap sorts ascending again, because only Ascendant flips. A tap
			// on column B starts B at ascending.
			_sortingOrder=(column==_columnSorted && _sortingOrder==SortingOrder.Ascendant) ? SortingOrder.Descendant : SortingOrder.Ascendant;
			_columnSorted=column;
			// The whole grid is rebuilt so the header marks move; that also reruns ShowRows with
			// the new order.
			MakeGrid();
		}

		private void ShowRows() {
			// Sorting a copy leaves the caller's collection in its order; a null ItemsSource
			// leaves the list empty.
			List<object> listItems=ItemsSource?.Cast<object>().ToList();
			if(listItems!=null && _columnSorted!=null && _sortingOrder!=SortingOrder.None) {
				// Comparer<object>.Default orders null before any value, so rows with no value
				// come first in ascending order.
				listItems=(_sortingOrder==SortingOrder.Ascendant)
					? listItems.OrderBy(x => GetValue(x,_columnSorted.PropertyName),Comparer<object>.Default).ToList()
					: listItems.OrderByDescending(x => GetValue(x,_columnSorted.PropertyName),Comparer<object>.Default).ToList();
			}
			_listView.ItemsSource=listItems;
		}

		///<summary>The item's value at the path: "[name]" reads a data row's column, another path a property.</summary>
		private static object GetValue(object item,string path) {
			// An empty path gives the item itself, matching the "." binding that a column with no
			// PropertyName uses.
			if(string.IsNullOrEmpty(path) || item==null) {
				return item;
			}
			if(path.StartsWith("[") && path.EndsWith("]")) {
				string name=path.Substring(1,path.Length-2);
				// For example, "[Name]" reads the DataRow's Name column. A DBNull value, a missing
				// column or an item that is not a DataRow gives null.
				return item is DataRow row && row.Table.Columns.Contains(name) ? (row[name] is DBNull ? null : row[name]) : null;
			}
			// A path that names no property gives null.
			return item.GetType().GetRuntimeProperty(path)?.GetValue(item);
		}
	}
}
