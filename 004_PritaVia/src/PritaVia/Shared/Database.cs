using System;
using System.Collections.Generic;
using PritaVia.Base;
using PritaVia.Shared.Checkin;
using SQLite;

namespace PritaVia.Shared {
	/// <summary>
	/// Local SQLite store for this app; only the types in _listTypes get tables.
	/// </summary>
	public class Database : DatabaseAbs {
		///<summary>Must use _listTableTypes instead of _listTypes. Only used to initialize tables.</summary>
		private List<Type> _listTypes=new List<Type>() {
			typeof(PreferenceXam),
		};

		protected override List<Type> _listTableTypes { get { return _listTypes; } }
		/// <summary>
		/// The file name is prefixed with the check-in app target so it stays apart from other
		/// apps' databases.
		/// </summary>
		protected override string _baseFileName { get { return $"{AlvoNorTarget.Checkin}Database.db3"; } }

		///<summary>Passing registration key parameters so we can log DB errors.</summary>
		public Database(string regKey,long clinicNum,Version versionEConnector,string databaseKey) : base(regKey, clinicNum, versionEConnector, databaseKey) { }
	}
}
