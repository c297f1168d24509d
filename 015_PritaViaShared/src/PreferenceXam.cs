/*
 * Stores one preference value as text in a SQLite table.
 */
using SQLite;

namespace PritaVia.Shared
{
	[Table("PreferenceXam")]
	public class PreferenceXam
	{
		[PrimaryKey,AutoIncrement]
		public long PreferenceXamNum { get; set; }
		/// <summary>
		/// At most one row per preference name.
		/// </summary>
		[Unique]
		public PreferenceXamName PreferenceName { get; set; }
		public string ValueString { get; set; }
	}
}
