/*
 * The sort choices for the data grid: none, ascending or descending.
 */
namespace Xamarin.Forms.DataGrid
{
	public enum SortingOrder
	{
		None, Ascendant, Descendant
	}
}
