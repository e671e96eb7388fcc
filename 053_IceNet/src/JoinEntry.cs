/*
 * Holds the mutable state of one join: owner, constraint, field, an index range, a resolved flag
 * and items.
 */
using RaltaDor.IceNet.Core.Database.Query;

internal class JoinEntry {
    public ssprhz Owner;
    public JoinConstraint Constraint;
    public JoinField Field;
    public int StartIndex;
    public int EndIndex;
    public bool IsResolved;
    /// <summary>
    /// Starts as an empty list, so callers can add to it without first checking for null.
    /// </summary>
    public System.Collections.Generic.List<ssprhv> Items = new System.Collections.Generic.List<ssprhv>();
    public JoinEntry() {}
}
