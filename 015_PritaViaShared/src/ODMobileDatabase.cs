/*
 * Defines a local database made of the four listed table types. It passes its constructor
 * arguments unchanged to the base class and names its file from a fixed target value followed by
 * "Database.db3".
 */
using PritaVia.Base;
using RenneRen;
using System;
using System.Collections.Generic;

namespace PritaVia.Shared
{
  public class ODMobileDatabase : DatabaseAbs
  {
    private List<Type> _listTypes = new List<Type>()
    {
      typeof(SmsIncomingX),
      typeof(SmsOutgoingX),
      typeof(ConversationItem),
      typeof(PreferenceXam),
    };

    public ODMobileDatabase(string regKey, long clinicNum, Version versionEConnector, string databaseKey)
    :base(regKey, clinicNum, versionEConnector, databaseKey)
    {

    }

    #region _Abstract Overrides
    protected override List<Type> _listTableTypes => _listTypes;
    protected override string _baseFileName { get => $"{AlvoNorTarget.ODMobile}Database.db3"; }
    #endregion
  }
}
