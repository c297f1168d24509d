using PritaVia.Base;
using System;
using System.Collections.Generic;

namespace PritaVia.Shared
{
  /// <summary>
  /// Local database holding only preferences, named after the running app target.
  /// </summary>
  public class eClipboardDatabase : DatabaseAbs
  {
    private List<Type> _listTypes = new List<Type>()
    {
      typeof(PreferenceXam),
    };
    public eClipboardDatabase(string regKey, long clinicNum, Version versionEConnector, string databaseKey) 
    :base(regKey, clinicNum, versionEConnector, databaseKey)
    {

    }
    
    #region _Abstract Overrides
    protected override List<Type> _listTableTypes => _listTypes;
    /// <summary>
    /// The file name comes from AlvoNorTarget.Instance, so each app target gets its own file.
    /// </summary>
    protected override string _baseFileName { get => $"{AlvoNorTarget.Instance}Database.db3"; }
    #endregion
  }
}
