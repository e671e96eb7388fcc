/*
 * Holds the SQL bridge's mapping of object and relationship type names to their view and storage
 * settings.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Core.Database.SqlBridge;

public class SqlBridgeConfiguration
{
  /// <summary>
  /// The public dictionaries are the internal fields themselves, so an entry added through either
  /// is seen through both; keys compare with the default, case-sensitive string comparer.
  /// </summary>
  public IDictionary<string, ObjTypeConfig> ObjTypes => m_dcObjTypes;
  public IDictionary<string, RelTypeConfig> RelTypes => m_dcRelTypes;

  internal Dictionary<string, ObjTypeConfig> m_dcObjTypes = new();
  internal Dictionary<string, RelTypeConfig> m_dcRelTypes = new();
}

public class ImplicitFieldMatch
{
  public FieldType NativeFieldType;
  public string NativeAttrDeclTypeName;
  public string NativeAttrDefName;
  public string ExternalColumnName;
}

public class ObjTypeConfig
{
  public ObjectStorageType StorageType;
  public string SqlViewName;
  public int NumberOfIdFields = 1;
}

public class RelTypeConfig
{
  public RelationshipStorageType StorageType;
  public string SqlViewName;
  public List<ImplicitFieldMatch> ImplicitFieldMatches;
  public int NumberOfIdFields = 1;
}
