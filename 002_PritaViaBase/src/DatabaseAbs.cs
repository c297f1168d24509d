using SQLite;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Linq.Expressions;
using CodeBase;
using Newtonsoft.Json;

namespace PritaVia.Base {

	public abstract class DatabaseAbs {

		private static DatabaseAbs _inst;
		public static DatabaseAbs Inst { 
			get {
				return _inst;
			}
			// Replacing the instance swaps the reference at once and closes the old connection in
			// the background. Any exception from that close is swallowed, so the caller never
			// waits on it or sees it fail.
			set {
				var oldInst = _inst;
				TaskEx.FireAndForget(async () => {
					if(oldInst?.SQLiteConnection == null){
						return;
					}
					await ODException.SwallowAnyException(async () => {
						await oldInst.SQLiteConnection.CloseAsync();
					});
				});
				_inst = value;
			}
		}
		private string _regKey;
		private long _clinicNum;

		protected abstract string _baseFileName { get; }
		private const bool _isDateTimeStoredAsTicks = true;
		private const bool _isTimeSpanStoredAsTicks = true;
		/// <summary>
		/// Looks up the file name for this registration key and clinic in the persisted dictionary.
		/// On the first lookup it makes a name and saves it, so later runs reopen the same file.
		/// </summary>
		protected string _databaseFileName { 
			get { 
				var dictNameForRegKeyAndClinicNum = PersistentProperties.DictDbFilename ?? new Dictionary<string, string>();
				if(!dictNameForRegKeyAndClinicNum.TryGetValue(_dbFilenameKey, out var retFilename)) {
					// For example, regKey "abc", clinic 5 and a draw of 123 give "abc_5_123_"
					// followed by the base name. Next(99999) draws from 0 to 99998.
					retFilename = $"{_dbFilenameKey}_{new System.Random().Next(99999)}_{_baseFileName}";
					dictNameForRegKeyAndClinicNum[_dbFilenameKey] = retFilename;
					PersistentProperties.DictDbFilename = dictNameForRegKeyAndClinicNum;
				}
				return retFilename;
			} 
		}

		private string _dbFilenameKey => $"{_regKey}_{_clinicNum}";
		private string _databaseKey { get; }
		protected abstract List<Type> _listTableTypes { get; }
		private Version _versionEConnector { get; }
		private SQLiteAsyncConnection _database;

		/// <summary>
		/// Built on first access and cached. A failed build leaves the field null, so the next
		/// access tries again.
		/// </summary>
		public SQLiteAsyncConnection SQLiteConnection
        {
			get {
				_database = _database ?? GetSQLiteDatabase();
				return _database;
			} 
        }

		public DatabaseAbs(string regKey, long clinicNum, Version versionEConnector,  string databaseKey) {
			// Empties sqlite-net's static table-mapping cache so that mappings from any earlier
			// instance are built again for this one.
			ClearDatabaseInfo();
			this._regKey = regKey;
			this._clinicNum = clinicNum;
			this._versionEConnector = versionEConnector;
			// Blank keys are stored as an empty string, and any other key is replaced by its
			// SHA-512 hash before it reaches the connection string.
			if (string.IsNullOrWhiteSpace(databaseKey)) {
				this._databaseKey = "";
			} else {
				this._databaseKey = EncryptionUtils.HashSHA512(databaseKey);
			}
		}

		/// <summary>
		/// Reaches the private static _mappings field of SQLiteConnection by reflection. It throws
		/// ApplicationException if the field is missing or is not an IDictionary.
		/// </summary>
		private void ClearDatabaseInfo() {
			var field = typeof(SQLiteConnection).GetField("_mappings", BindingFlags.Static | BindingFlags.NonPublic);
			if (field == null) { throw new ApplicationException($"Unable to find field \"_mappings\" in {MethodUtils.GetMethodName(() => ClearDatabaseInfo())} for SQLite."); }
			var currentMappings = field.GetValue(null) as System.Collections.IDictionary;
			if (currentMappings == null) { throw new ApplicationException($"Unable to cast field value to IDictionary in {MethodUtils.GetMethodName(() => ClearDatabaseInfo())} for SQLite."); }
			currentMappings.Clear();
		}

		private SQLiteAsyncConnection GetSQLiteDatabase() {
			var path = Path.Combine(StorageManager.InternalDirectory, _databaseFileName);
			try{
				// The second argument makes sqlite-net store DateTime values as ticks.
				var options = new SQLiteConnectionString(path, true, key: _databaseKey);
				return new SQLiteAsyncConnection(options);
			} catch (SQLiteException e) {
				// The file exists but cannot be read as a database with this key. The code deletes
				// it so that a fresh empty database is made. Any other SQLite error is rethrown.
				if (e.Result == SQLite3.Result.NonDBFile && File.Exists(path)) {
					try{
						// Pooled connections and unfinalized handles can keep the file open, so
						// these steps run first to release them and let the delete succeed.
						SQLiteAsyncConnection.ResetPool();
						GC.Collect();
						GC.WaitForPendingFinalizers();
						File.Delete(path);
					}catch(Exception){
						// If the file still cannot be deleted, its name is dropped from the
						// persisted dictionary. The retry below then draws a new random file name.
						var dicDbFileName = PersistentProperties.DictDbFilename;
						dicDbFileName.Remove(_dbFilenameKey);
						PersistentProperties.DictDbFilename = dicDbFileName;
					}
					// Retries with either the deleted path or a new name, so the recursion goes on
					// only while each new attempt hits another unreadable existing file.
					return GetSQLiteDatabase();
				}
				throw;
			}
		}

		public Task RunInTransaction(Action<SQLiteConnection> action){
			// Builds its own connection to the same file instead of using the cached
			// SQLiteConnection. The action runs synchronously inside one transaction.
			return GetSQLiteDatabase().RunInTransactionAsync(action);
		}

		[Obsolete("You should not need to call Async code within a transaction. DO NOT use the static S-class methods to run your queries.", true)]
		public static Task RunInTransaction(Func<SQLiteConnection, Task> action){
			throw new NotImplementedException();
		}

		/// <summary>
		/// Reads the current schema before changing anything. When it does not match, tables with
		/// no mapped type are dropped first and then every mapped table, which discards their data.
		/// </summary>
		public async Task Initialize() {
			var listTablesDb = await GetSQLiteTablesAsync();
			var isSchemaUpgradable = await IsSchemaUpgradable(listTablesDb);
			if (!isSchemaUpgradable) {
				await RemoveDeprecatedTables(listTablesDb);
				await DropTables(_listTableTypes.ToArray());
			}
			foreach (var table in _listTableTypes) {
				// Creates each mapped table. When a table is kept, columns the type has but the
				// table lacks are added.
				await SQLiteConnection.CreateTableAsync(table);
			}
			// The version is written only after all tables exist. An interrupted run therefore
			// keeps the older user_version.
			await SetEConnectorVersion(_versionEConnector);
		}

		protected async Task<List<SQLiteTable>> GetSQLiteTablesAsync() {
			// Returns one row per user table, excluding sqlite_ tables. Each column's cid, name,
			// type, notnull, default (NULL when absent) and pk are packed as "|"-separated fields,
			// with ";" between columns, for the columnsString setter to parse.
			var command = @"SELECT m.*, 
				group_concat(p.cid||'|'||p.name||'|'||p.type||'|'||p.[notnull]||'|'||coalesce(p.dflt_value,'NULL')||'|'||p.pk,';') AS columnsString 
				FROM sqlite_master m 
				LEFT OUTER JOIN pragma_table_info((m.name)) p ON m.name <> p.name 
				WHERE m.type='table' AND m.tbl_name NOT LIKE 'sqlite_%' 
				GROUP BY m.tbl_name 
				ORDER BY m.tbl_name, p.cid";
			return await SQLiteConnection.QueryAsync<SQLiteTable>(command);
		}

		/// <summary>
		/// Deletes every row from each mapped table except the ignored types, and leaves the tables
		/// and schema in place.
		/// </summary>
		public async Task ClearDatabase(params Type[] typesToIgnore) {

			var listTypesToRemove = _listTableTypes;

			if (!typesToIgnore.IsNullOrEmpty()) {

				//remove any types we cannot modify
				listTypesToRemove = _listTableTypes.Where(x => !typesToIgnore.Contains(x)).ToList();
			}

			foreach (var t in listTypesToRemove) {
				var mapClassPrev = await SQLiteConnection.GetMappingAsync(t);
				await SQLiteConnection.DeleteAllAsync(mapClassPrev);
			}
		}

		private async Task RemoveDeprecatedTables(List<SQLiteTable> listTablesDb) {
			// Picks tables whose name matches no mapped type name and drops them by name. They are
			// also removed from the caller's list in place.
			var arrDeprecatedTableNames = listTablesDb.Where(x => !x.name.In(_listTableTypes.Select(y => y.Name).ToArray())).Select(x => x.tbl_name).ToArray();
			await DropTables(arrDeprecatedTableNames.ToArray());
			listTablesDb.RemoveAll(x => x.tbl_name.In(arrDeprecatedTableNames));
		}

		private async Task DropTables(params Type[] arrTypes) {
			foreach (var table in arrTypes) {
				var mapClass = await SQLiteConnection.GetMappingAsync(table);
				await SQLiteConnection.DropTableAsync(mapClass);
			}
		}

		private async Task DropTables(params string[] arrTableNames) {
			foreach (var table in arrTableNames) {
				// Wraps the name in double quotes and doubles any embedded quote so it stays a
				// single identifier. A null name becomes "".
				await SQLiteConnection.ExecuteAsync("DROP TABLE IF EXISTS \""+(table ?? "").Replace("\"", "\"\"")+"\"");
			}
		}

		/// <summary>
		/// Splits the packed number into three fields, e.g. 1002003 gives 1.2.3.
		/// </summary>
		private static Version ToMajorMinorBuildVersion(long userVersion) {
			var major = userVersion / 1000000;
			var minor = userVersion / 1000 % 1000;
			var build = userVersion % 1000;
			return new Version((int)major, (int)minor, (int)build);
		}

		/// <summary>
		/// Packs a version, e.g. 1.2.3 gives 1*1000000 + 2*1000 + 3 = 1002003. An unset Build (-1)
		/// counts as 0. Minor and build round-trip only below 1000.
		/// </summary>
		private static int ToUserVersion(Version version) {
			return version.Major * 1000000
				+ version.Minor * 1000
				+ (version.Build > -1 ? version.Build : 0);
		}

		public async Task<Version> GetEConnectorVersion() {
            var userVersion = await GetUserVersion();
			return ToMajorMinorBuildVersion(userVersion);
		}

		private async Task<long> GetUserVersion() {
			return await SQLiteConnection.ExecuteScalarAsync<int>("PRAGMA user_version;");
        }

		private async Task SetEConnectorVersion(Version version) {
			var command = $"PRAGMA user_version={ToUserVersion(version)};";
			await SQLiteConnection.ExecuteAsync(command);
		}

		/// <summary>
		/// Returns false when a file table has no mapped type, or when an existing column is
		/// missing from the mapping or differs from it. Mapped columns absent from the file do not
		/// fail the check, because CreateTableAsync adds them.
		/// </summary>
		private async Task<bool> IsSchemaUpgradable(List<SQLiteTable> listTablesDb) {

			if (listTablesDb.Any(x => !x.name.In(_listTableTypes.Select(y => y.Name).ToArray()))) {
				return false;
			}

			foreach (var tableDb in listTablesDb) {

				var type = _listTableTypes.FirstOrDefault(x=>x.Name == tableDb.tbl_name);
				if (type == null) { continue; }

				var mapping = await SQLiteConnection.GetMappingAsync(type);

				foreach (var col in tableDb.ListColumns) {

					var mappedCol = mapping.Columns.FirstOrDefault(x => x.Name == col.name);

					if (mappedCol == null) { return false; }

					if (!col.Equals(mappedCol)) { return false; }
				}
			}

			return true;
		}

		protected class SQLiteTable {

			public string name { get; set; }
			public string type { get; set; }
			public string tbl_name { get; set; }
			public int rootpage { get; set; }
			public string sql { get; set; }

			/// <summary>
			/// Only the ORM sets this value, when it fills rows from GetSQLiteTablesAsync. The
			/// getter returns "" and the parsed result lives in ListColumns. For example,
			/// "0|Id|integer|1|NULL|1" becomes cid 0, not null, no default, primary key.
			/// </summary>
			public string columnsString { 
				get { return ""; }
				set { 
					ListColumns = new List<SQLiteTableColumn>();
					foreach(var str in value.Split(';')){
						var arrColumn = str.Split('|');
						ListColumns.Add(new SQLiteTableColumn { 
							cid = int.Parse(arrColumn[0]),
							name = arrColumn[1],
							type = arrColumn[2],
							notnull = arrColumn[3] == "1",
							dflt_value = (arrColumn[4] == "NULL") ? null : arrColumn[4],
							pk = arrColumn[5] == "1"
						});
					}
				}
			}
			public List<SQLiteTableColumn> ListColumns { get; set; }

			/// <summary>
			/// Tables match when their metadata and column count agree and every column finds an
			/// equal column of the same name.
			/// </summary>
			public override bool Equals(object obj) {
				var table = obj as SQLiteTable;
				if(table != null &&
					table.name == name &&
					table.type == type &&
					table.tbl_name == tbl_name &&
					table.rootpage == rootpage &&
					table.sql == sql &&
					table.ListColumns.Count == ListColumns.Count) {
					foreach(var col in table.ListColumns) {
						if(!col.Equals(ListColumns.FirstOrDefault(x => x.name == col.name))) {
							return false;
						}
					}
					return true;
				}
				return false;
			}

			public override int GetHashCode() {
				return base.GetHashCode();
			}
		}

		protected class SQLiteTableColumn {

			public int cid;
			public string name;
			public string type;
			public bool notnull;
			public string dflt_value;
			public bool pk;

			/// <summary>
			/// Against a mapped column it compares name, SQL type (rendered with DateTime and
			/// TimeSpan as ticks), nullability as the inverse of notnull, and primary key. Default
			/// values are not compared. Against another parsed column every field must match.
			/// </summary>
			public override bool Equals(object obj) {
				if(obj is TableMapping.Column) {
					var col = (TableMapping.Column)obj;
					return col.Name == name
					&& Orm.SqlType(col, true, true) == type
					&& col.IsNullable != notnull
					&& col.IsPK == pk;
				} else {
					var col = obj as SQLiteTableColumn;
					if(col != null) {
						return col.cid == cid
						&& col.name == name
						&& col.type == type
						&& col.notnull == notnull
						&& col.dflt_value == dflt_value
						&& col.pk == pk;
					}
				}
				return false;
			}

			public override int GetHashCode() {
				return base.GetHashCode();
			}
		}
	}

	/// <summary>
	/// Typed static access to table T through the current DatabaseAbs.Inst connection.
	/// </summary>
	public abstract class DataInterfaceAbs<T> where T : class, new() {

		public static Task<T> GetOne(long primaryKey) {
			return DatabaseAbs.Inst.SQLiteConnection.FindAsync<T>(primaryKey);
		}

		public static Task<List<T>> GetAll(){
			return DatabaseAbs.Inst.SQLiteConnection.Table<T>().ToListAsync();
		}

		public static Task<T> FindOne(Expression<Func<T,bool>> predicate){
			return DatabaseAbs.Inst.SQLiteConnection.FindAsync<T>(predicate);
		}

		public static Task<List<T>> FindMultiple(Expression<Func<T, bool>> predicate) {
			return DatabaseAbs.Inst.SQLiteConnection.Table<T>().Where(predicate).ToListAsync();
		}

		public static Task<List<T>> SelectQuery(Func<SqlCommand,string> query) {
			return SelectQuery(new SqlCommand(query));
		}

		public static Task<List<T>> SelectQuery(SqlCommand sqlCmd) {
			return DatabaseAbs.Inst.SQLiteConnection.QueryAsync<T>(sqlCmd.Query, sqlCmd.Parameters);
		}

		public static async Task<long> Insert(T objectToInsert) {
			return await DatabaseAbs.Inst.SQLiteConnection.InsertAsync(objectToInsert);
		}

		public static async Task<long> InsertMany(params T[] objectsToInsert) {
			// A null or empty array returns 0 without touching the database.
			if (objectsToInsert.IsNullOrEmpty()) {
				return 0;
			}
			return await DatabaseAbs.Inst.SQLiteConnection.InsertAllAsync(objectsToInsert, typeof(T));
		}

		public static async Task<long> InsertMany(IEnumerable<T> objectsToInsert) {
			return await DatabaseAbs.Inst.SQLiteConnection.InsertAllAsync(objectsToInsert, typeof(T));
		}

		public static async Task<long> Update(T objectToUpdate) {
			return await DatabaseAbs.Inst.SQLiteConnection.UpdateAsync(objectToUpdate, typeof(T));
		}

		public static Task UpdateMany(IEnumerable<T> objectsToInsertOrReplace) {
			return DatabaseAbs.Inst.SQLiteConnection.UpdateAllAsync(objectsToInsertOrReplace);
		}

		public static async Task Delete(long primaryKey) {
			// The mapping names the table and primary key column for T, since a bare key value
			// carries no type.
			var mapClass = await DatabaseAbs.Inst.SQLiteConnection.GetMappingAsync<T>();
			await DatabaseAbs.Inst.SQLiteConnection.DeleteAsync(primaryKey, mapClass);
		}
		public static Task Delete(T objectToDelete) {
			return DatabaseAbs.Inst.SQLiteConnection.DeleteAsync(objectToDelete);
		}

		public static Task ExecuteQuery(Func<SqlCommand, string> query) {
			return ExecuteQuery(new SqlCommand(query));
		}

		public static Task ExecuteQuery(SqlCommand sqlCmd) {
			return DatabaseAbs.Inst.SQLiteConnection.ExecuteAsync(sqlCmd.Query, sqlCmd.Parameters);
		}
	}

	public class SqlCommand {

		private const string regexPrefix = "@@";
		private const string regexSuffix = "@@";
		private const string regexKey = "[0-9]+";
		private static string regexParams = regexPrefix + regexKey + regexSuffix;
		private static string regexCaptureKey = regexPrefix + "(" + regexKey + ")" + regexSuffix;
		private string _query;
		public string Query { 
			get {
				if(string.IsNullOrWhiteSpace(_query)){
					return "";
				}
				return Regex.Replace(_query, regexParams, "?");
			} 
			set {
				_query = value;
			}
		}
		public object[] Parameters {
			get{
				if (string.IsNullOrWhiteSpace(_query)) {
					return new object[0];
				}
				var listParams = new List<object>();
				// Follows the text order, so a token used twice adds its value twice. A token with
				// no stored value throws.
				foreach(Match match in Regex.Matches(_query, regexCaptureKey)){
					if(match.Groups.Count < 2) {
						throw new Exception("Error determining SQLite query parameters.  Match: "+match.Value);
					}
					if(!long.TryParse(match.Groups[1].Value, out var intKey)
						|| !_dictParams.TryGetValue(intKey, out var param)) {
						throw new Exception($"Error determining SQLite query parameters.  Key: {intKey}");
					}
					listParams.Add(param);
				}
				return listParams.ToArray();
			}
		} 

		private Dictionary<long,object> _dictParams = new Dictionary<long, object>();

		public SqlCommand(){
			
		}

		public SqlCommand(Func<SqlCommand,string> fSetQuery) : this(){
			// Passes this instance to the builder so it can call Param while composing the string.
			Query = fSetQuery(this);
		}

		public string Param(IEnumerable args) {
			if(args is string) {
				//Param won't recognize that the object is an IEneumerable<char> and try to substitute the whole thing instead of each char
				return Param((object)args);
			} else {
				var listParams = new List<string>();
				// Each element gets its own token, joined with commas, e.g. [3,4] gives
				// "@@1@@,@@2@@" for an IN list.
				foreach(var arg in args) {
					listParams.Add(Param(arg));
				}
				return string.Join(",", listParams);
			}
		}

		public string Param(object arg) {
			// Keys run 1, 2, 3 in call order because entries are only ever added.
			var key = _dictParams.Keys.Count + 1;
			_dictParams.Add(key,arg);
			return $"{regexPrefix}{key}{regexSuffix}";
		}

		public string ParamLike(string searchTerm, bool hasWildcardPrefix = true, bool hasWildcardSuffix = true)
		{
			//Build up a replacing string that will replace any special characters with an escaped version of those special characters.
			//This will allow us to have a query that searches for "_" as in ICD-10 code "A01_ACF_SOMETHING_1", but "_" is supposedly a special character in SQLite - "_" is a wildcard for "any one character".
			//Again, even though we are assuming that these are "special characters" by the way our regex replace function is set up, this will allow us to search for these characters as regular "look-up" values.
			var escapeChar = '\\';
			// Backslashes are escaped first so the escapes added for % and _ are not doubled.
			var escapedTerm = searchTerm
				.Replace("\\", escapeChar + "\\")
				.Replace("%", escapeChar + "%")
				.Replace("_", escapeChar + "_");

			escapedTerm = (hasWildcardPrefix ? "%" : "") + escapedTerm + (hasWildcardSuffix ? "%" : "");
			// For example, "50%_off" becomes "%50\%\_off%" and is stored as a parameter. The
			// result is " LIKE @@n@@ ESCAPE '\' ".
			return $" LIKE {Param(escapedTerm)} ESCAPE '{escapeChar}' ";
		}
	}
}
