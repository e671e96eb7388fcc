namespace RaltaDor.IceNet.Core.Xml;

/// <summary>
/// What a model update does with one main type. Renamed marks the old key (GetRenameTarget),
/// Rename the new one (GetRenameSource); the other names are the spellings of other callers.
/// </summary>
public enum ModelUpdateAnalysisAction
{
  None,
  Add,
  Update,
  Delete,
  Renamed,
  Rename,
}

/// <summary>The analysis of one main type: its action and whether the update may carry it out.</summary>
public struct ModelUpdateAnalysisResult
{
  public ModelUpdateAnalysisAction UpdateAction;
  public bool ActionAllowed;
}
