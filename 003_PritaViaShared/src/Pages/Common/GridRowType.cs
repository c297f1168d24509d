/*
 * Tells payment rows apart from statement rows in a grid.
 */
namespace PritaVia.Shared.Pages.Common
{
	public enum GridRowType
	{
		Payment,
		Statement
	}
}
