/*
 * Names the two grid row kinds, payment and statement.
 */
namespace PritaVia.Shared.Pages.Common {
	public enum GridRowType {
		Payment,
		Statement
	}
}
