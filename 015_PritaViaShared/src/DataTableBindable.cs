/*
 * Holds one DataTable's name together with a prepared row list, a grid column collection and a
 * title flag as a bindable object. The constructor copies the table name string once, so renaming
 * the table later does not change TableName here.
 */
using PritaVia.Base;
using System.Collections.Generic;
using System.Data;
using Xamarin.Forms.DataGrid;

public class DataTableBindable:ExtendedBindableObject
{
	#region Property - TableName
	public string TableName { get; set; }="";
	#endregion Property - TableName

	#region Property - DoShowTitle
	public bool DoShowTitle { get; set; }
	#endregion Property - DoShowTitle

	#region Property - ListViewDataSource
	public List<DataRow> ListViewDataSource { get; set; }
	#endregion Property - ListViewDataSource

	#region Property - ListDataGridColumns
	public ColumnCollection ListDataGridColumns { get; set; }
	#endregion Property - ListDataGridColumns

	/// <summary>
	/// table must not be null because its TableName is read. The row list and columns are stored as
	/// the same references passed in and are not built from table, so they can come from any
	/// source.
	/// </summary>
	public DataTableBindable(DataTable table,List<DataRow> listViewDataSource,ColumnCollection listDataGridColumns,bool doShowTitle)
	{
		this.TableName=table.TableName;
		this.ListViewDataSource=listViewDataSource;
		this.ListDataGridColumns=listDataGridColumns;
		this.DoShowTitle=doShowTitle;
	}
}
