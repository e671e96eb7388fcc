using RaltaDor.IceNet.Core.Model.File;

namespace RaltaDor.IceNet.Core.Database;

/// <summary>
/// How a filter item is joined to the filter items before it.
/// </summary>
public enum LogicalOperator
{
    Default = 0,
}

/// <summary>
/// How a filter item compares the linked item with its value.
/// </summary>
public enum QueryOperator
{
    Default = 0,
}

/// <summary>
/// One entry of a folder or file query: the id of a schema item (see <see cref="SchemaInfo"/>),
/// for filter entries with the comparison and the value.
/// </summary>
public struct QueryItem
{
    public string Id;
    public LogicalOperator LogicalOperator;
    public QueryOperator QueryOperator;
    public string Value;
}

/// <summary>
/// The entries of one part of a folder or file query.
/// </summary>
public class QueryItemList : List<QueryItem>
{
    public void AddItem(string id)
    {
        Add(new QueryItem { Id = id });
    }

    public void AddItem(string id, LogicalOperator logicalOperator, QueryOperator queryOperator, string value)
    {
        Add(new QueryItem { Id = id, LogicalOperator = logicalOperator, QueryOperator = queryOperator, Value = value });
    }
}

/// <summary>
/// Ids of the schema items that folder and file queries know.
/// </summary>
public class SchemaInfo
{
    /// <summary>
    /// Link between a file and the folder that holds it; as a filter, its value is the folder id.
    /// </summary>
    public string ClassRelTypeIdFileVersionOfFolder => "Core.File.Folder";

    /// <summary>
    /// Link between a file and the user who holds its lock.
    /// </summary>
    public string ClassRelTypeIdFileIsCheckedOutBy => "Core.File.LockedBy";

    /// <summary>
    /// The content size of a file.
    /// </summary>
    public string ClassAttrDefIdFileLength => "Core.File.ContentSize";
}

/// <summary>
/// Selects folders: FilterLinks restrict them, DataLinks name the linked data read with them.
/// </summary>
public interface IFolderQuery
{
    QueryItemList FilterLinks { get; }
    QueryItemList DataLinks { get; }
}

/// <summary>
/// Reads the files of the folders a folder query selects.
/// </summary>
public interface IFileQuery
{
    IFolderQuery FolderQuery { get; }
    /// <summary>
    /// Attribute definitions read with the files.
    /// </summary>
    QueryItemList ResultAttrDefIds { get; }
    IFile[] Execute();
}
