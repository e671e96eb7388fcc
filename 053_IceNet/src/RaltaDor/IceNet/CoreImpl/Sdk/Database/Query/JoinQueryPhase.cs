using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database.MetaData;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;

/// <summary>
/// Filled with values during incrementing generation of the join query SQL statement. 
/// </summary>
internal class JoinQueryPhase
{
    /// <summary>
    /// Mutable per-step state; the JoinForNextPhase and FieldForNextPhase values describe how the
    /// following step attaches.
    /// </summary>
    public JoinPhase JoinPhase;
    public JoinConstraint JoinForNextPhase;
    public JoinField FieldForNextPhase;
    public int Level;
    public int LevelInPath;
    public bool HasConstraintWithOR;
    public List<TableField> Fields = new();
}
