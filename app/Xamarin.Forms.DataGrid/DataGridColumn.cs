using System.Collections.Generic;

namespace Xamarin.Forms.DataGrid {
	///<summary>A column of a DataGrid: its header (Title), the path of the rows' value shown (PropertyName, e.g. "[Name]" for a data row's
	///column), its width, and the format of the value.</summary>
	public class DataGridColumn : BindableObject {
		public string Title { get; set; }
		public string PropertyName { get; set; }
		public GridLength Width { get; set; }=GridLength.Star;
		public string StringFormat { get; set; }="{0}";
		///<summary>Whether a tap on the header sorts the rows by this column.</summary>
		public bool SortingEnabled { get; set; }=true;
	}

	public class ColumnCollection : List<DataGridColumn> {
	}
}
