using PritaVia.Base;
using RenneRen;
using SQLite;
using System;
using System.Collections.Generic;

namespace PritaVia.Shared
{
	/// <summary>
	/// This database is used specifically for the TelbeTix app and all tables specific to TelbeTix should be added here.
	/// </summary>
	public class TelbeTixDatabase : DatabaseAbs
	{
		/// <summary>
		/// The base class reads this list to know which tables belong in this database file.
		/// </summary>
		protected override List<Type> _listTableTypes
		{
			get => _listTypes;
		}

		protected override string _baseFileName
		{
			get
			{
				// The file name comes from the enum name, so renaming AlvoNorTarget.TelbeTix changes
				// the file name and leaves the earlier file behind.
				return $@"{AlvoNorTarget.TelbeTix.ToString()}Database.db3";
			}
		}

		/// <summary>
		/// New TelbeTix tables should be added to this list.
		/// </summary>
		private List<Type> _listTypes = new List<Type> {
			typeof(SmsIncomingX),
			typeof(SmsOutgoingX),
			typeof(ConversationItem),
			typeof(PreferenceXam)
		};

		/// <summary>
		/// All arguments go unchanged to DatabaseAbs.
		/// </summary>
		public TelbeTixDatabase(string regKey, long clinicNum, Version versionEConnector, string databaseKey)
			: base(regKey, clinicNum, versionEConnector, databaseKey) {}
	}
}
