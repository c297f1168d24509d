/*
 * Holds what a grid view binds to: a table's name, the rows to list, the grid's columns and
 * whether to show a title.
 */
using System.Collections.Generic;
using PritaVia.Base;
using Xamarin.Forms.DataGrid;

public class DataTableBindable : ExtendedBindableObject {
	public string TableName { get; set; } = "";
	public bool DoShowTitle { get; set; }
	public List<System.Data.DataRow> ListViewDataSource { get; set; }
	public ColumnCollection ListDataGridColumns { get; set; }

	public DataTableBindable(System.Data.DataTable table, List<System.Data.DataRow> listViewDataSource, ColumnCollection listDataGridColumns, bool doShowTitle){
		// Only the table's name is copied in, and the table itself is not kept.
		TableName = table.TableName;
		ListViewDataSource = listViewDataSource;
		ListDataGridColumns = listDataGridColumns;
		DoShowTitle = doShowTitle;
	}
}
