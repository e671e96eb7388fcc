/*
 * Value record for one folder, returned by folder lookups, carrying its key, name, description,
 * and who created and last changed it and when.
 */
using RaltaDor.IceNet.Core.Model;
using System;

namespace RaltaDor.IceNet.Core.Database.Implementation
{
/// <summary>
/// This structure represents a folder.
/// </summary>
public struct FolderRecord
{
    public string Id;

    public string Name;

    public string Description;

    public string CreatedBy;

    public DateTime CreatedOn;

    public string ChangedBy;

    public DateTime ChangedOn;
}
}
