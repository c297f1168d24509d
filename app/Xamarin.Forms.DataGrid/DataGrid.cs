using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms.DataGrid {
	///<summary>A grid of rows under a header: one column per DataGridColumn, one row per item of ItemsSource. A tap on the header of a column
	///with SortingEnabled sorts the rows by that column, ascending first, then descending.</summary>
	public class DataGrid : Grid {
		public static readonly BindableProperty ItemsSourceProperty=BindableProperty.Create(nameof(ItemsSource),typeof(IEnumerable),typeof(DataGrid),null,propertyChanged:Rebuild);
		public static readonly BindableProperty ColumnsProperty=BindableProperty.Create(nameof(Columns),typeof(ColumnCollection),typeof(DataGrid),null,propertyChanged:Rebuild);
		public static readonly BindableProperty FontSizeProperty=BindableProperty.Create(nameof(FontSize),typeof(double),typeof(DataGrid),13d,propertyChanged:Rebuild);
		public static readonly BindableProperty RowHeightProperty=BindableProperty.Create(nameof(RowHeight),typeof(int),typeof(DataGrid),40,propertyChanged:Rebuild);
		public static readonly BindableProperty HeaderHeightProperty=BindableProperty.Create(nameof(HeaderHeight),typeof(int),typeof(DataGrid),40,propertyChanged:Rebuild);
		public static readonly BindableProperty HeaderBackgroundProperty=BindableProperty.Create(nameof(HeaderBackground),typeof(Color),typeof(DataGrid),Color.White,propertyChanged:Rebuild);
		public static readonly BindableProperty BorderColorProperty=BindableProperty.Create(nameof(BorderColor),typeof(Color),typeof(DataGrid),Color.Black,propertyChanged:Rebuild);
		public static readonly BindableProperty ActiveRowColorProperty=BindableProperty.Create(nameof(ActiveRowColor),typeof(Color),typeof(DataGrid),Color.FromRgb(128,144,160));
		public static readonly BindableProperty HeaderLabelStyleProperty=BindableProperty.Create(nameof(HeaderLabelStyle),typeof(Style),typeof(DataGrid),null,propertyChanged:Rebuild);
		private DataGridColumn _columnSorted;
		private SortingOrder _sortingOrder=SortingOrder.None;

		public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty,value); }
		public ColumnCollection Columns { get => (ColumnCollection)GetValue(ColumnsProperty); set => SetValue(ColumnsProperty,value); }
		public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty,value); }
		public int RowHeight { get => (int)GetValue(RowHeightProperty); set => SetValue(RowHeightProperty,value); }
		public int HeaderHeight { get => (int)GetValue(HeaderHeightProperty); set => SetValue(HeaderHeightProperty,value); }
		public Color HeaderBackground { get => (Color)GetValue(HeaderBackgroundProperty); set => SetValue(HeaderBackgroundProperty,value); }
		public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty,value); }
		///<summary>The background of the row last tapped.</summary>
		public Color ActiveRowColor { get => (Color)GetValue(ActiveRowColorProperty); set => SetValue(ActiveRowColorProperty,value); }
		public Style HeaderLabelStyle { get => (Style)GetValue(HeaderLabelStyleProperty); set => SetValue(HeaderLabelStyleProperty,value); }

		public DataGrid() : this(ListViewCachingStrategy.RetainElement) {
		}

		///<summary>The caching strategy is that of the rows' list; every row here is made once per change of the items or columns.</summary>
		public DataGrid(ListViewCachingStrategy cachingStrategy) {
			RowSpacing=1;
			ColumnSpacing=1;
		}

		private static void Rebuild(BindableObject bindable,object oldValue,object newValue) {
			((DataGrid)bindable).Rebuild();
		}

		private void Rebuild() {
			Children.Clear();
			RowDefinitions.Clear();
			ColumnDefinitions.Clear();
			List<DataGridColumn> listColumns=Columns?.ToList()??new List<DataGridColumn>();
			if(listColumns.Count==0) {
				return;
			}
			BackgroundColor=BorderColor;
			foreach(DataGridColumn column in listColumns) {
				ColumnDefinitions.Add(new ColumnDefinition { Width=column.Width });
			}
			RowDefinitions.Add(new RowDefinition { Height=HeaderHeight });
			for(int c=0;c<listColumns.Count;c++) {
				DataGridColumn column=listColumns[c];
				Label labelHeader=new Label { Text=column.Title,FontSize=FontSize,FontAttributes=FontAttributes.Bold,BackgroundColor=HeaderBackground };
				if(HeaderLabelStyle!=null) {
					labelHeader.Style=HeaderLabelStyle;
				}
				if(column.SortingEnabled) {
					TapGestureRecognizer tap=new TapGestureRecognizer();
					tap.Tapped+=(sender,e) => SortBy(column);
					labelHeader.GestureRecognizers.Add(tap);
				}
				Children.Add(labelHeader,c,0);
			}
			List<object> listItems=ItemsSource?.Cast<object>().ToList()??new List<object>();
			if(_columnSorted!=null && _sortingOrder!=SortingOrder.None) {
				listItems=(_sortingOrder==SortingOrder.Ascendant
					? listItems.OrderBy(x => _columnSorted.GetValue(x),Comparer<object>.Create(CompareValues))
					: listItems.OrderByDescending(x => _columnSorted.GetValue(x),Comparer<object>.Create(CompareValues))).ToList();
			}
			for(int r=0;r<listItems.Count;r++) {
				RowDefinitions.Add(new RowDefinition { Height=RowHeight });
				List<Label> listCells=new List<Label>();
				for(int c=0;c<listColumns.Count;c++) {
					Label labelCell=new Label { FontSize=FontSize,BackgroundColor=Color.White,BindingContext=listItems[r] };
					labelCell.SetBinding(Label.TextProperty,new Binding(listColumns[c].PropertyName,stringFormat:listColumns[c].StringFormat));
					listCells.Add(labelCell);
					Children.Add(labelCell,c,r+1);
				}
				TapGestureRecognizer tapRow=new TapGestureRecognizer();
				tapRow.Tapped+=(sender,e) => {
					foreach(Label label in Children.OfType<Label>().Where(x => Grid.GetRow(x)>0)) {
						label.BackgroundColor=listCells.Contains(label) ? ActiveRowColor : Color.White;
					}
				};
				listCells.ForEach(x => x.GestureRecognizers.Add(tapRow));
			}
		}

		///<summary>Empty cells (null or DBNull) come first; values of one type compare as that type, others by their text.</summary>
		private static int CompareValues(object x,object y) {
			bool isEmptyX=x==null || x is DBNull;
			bool isEmptyY=y==null || y is DBNull;
			if(isEmptyX || isEmptyY) {
				return isEmptyX.CompareTo(isEmptyY)*-1;
			}
			if(x.GetType()==y.GetType() && x is IComparable comparable) {
				return comparable.CompareTo(y);
			}
			return string.Compare(x.ToString(),y.ToString(),StringComparison.CurrentCulture);
		}

		private void SortBy(DataGridColumn column) {
			_sortingOrder=(_columnSorted==column && _sortingOrder==SortingOrder.Ascendant) ? SortingOrder.Descendant : SortingOrder.Ascendant;
			_columnSorted=column;
			Rebuild();
		}
	}

	///<summary>One column of a DataGrid: its header, the binding path of its cells (an indexer such as "[Name]" reads a data row's field)
	///and their format.</summary>
	public class DataGridColumn : BindableObject {
		public string Title { get; set; }
		public string PropertyName { get; set; }
		public GridLength Width { get; set; }=new GridLength(1,GridUnitType.Star);
		public string StringFormat { get; set; }
		public bool SortingEnabled { get; set; }=true;

		///<summary>The cell's value of an item, as the column's path reads it; what it sorts by.</summary>
		public object GetValue(object item) {
			if(string.IsNullOrEmpty(PropertyName)) {
				return item;
			}
			if(PropertyName.StartsWith("[") && PropertyName.EndsWith("]")) {
				string key=PropertyName.Substring(1,PropertyName.Length-2);
				if(item is System.Data.DataRow row) {
					return row.Table.Columns.Contains(key) ? row[key] : null;
				}
				return item?.GetType().GetProperty("Item",new[] { typeof(string) })?.GetValue(item,new object[] { key });
			}
			return item?.GetType().GetProperty(PropertyName)?.GetValue(item);
		}
	}

	///<summary>The columns of a DataGrid.</summary>
	public class ColumnCollection : List<DataGridColumn> {
	}
}
