/*
 * Orders main-type keys by the update action the analyzer reports for each in the shared context:
 * Delete first, then Insert, then Update, then other actions.
 */
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Core.Model;

internal class UpdateActionComparer : System.Collections.Generic.IComparer<MainTypeAnalysisKey>
{
	private ModelUpdateAnalyzer analyzer;
	private ModelUpdateContext context;

	public UpdateActionComparer(ModelUpdateAnalyzer analyzer, ModelUpdateContext context)
	{
		this.analyzer = analyzer;
		this.context = context;
	}

	public int Compare(MainTypeAnalysisKey x, MainTypeAnalysisKey y)
	{
		// Without an analyzer, every pair compares equal.
		if (this.analyzer == null)
		{
			return 0;
		}

		var lDifferenceSetXRef = this.analyzer.GetAnalysisResult(this.context,
			x.packageName, x.mainTypeName);
		var rDifferenceSetXRef = this.analyzer.GetAnalysisResult(this.context,
			y.packageName, y.mainTypeName);

		if (lDifferenceSetXRef.UpdateAction == rDifferenceSetXRef.UpdateAction)
		{
			return 0;
		}

		// Actions differ here, so a left Delete precedes anything.
		if (lDifferenceSetXRef.UpdateAction == ModelUpdateAnalysisAction.Delete)
		{
			return -1;
		}

		if (lDifferenceSetXRef.UpdateAction == ModelUpdateAnalysisAction.Insert &&
			rDifferenceSetXRef.UpdateAction != ModelUpdateAnalysisAction.Delete)
		{
			return -1;
		}

		if (lDifferenceSetXRef.UpdateAction == ModelUpdateAnalysisAction.Update &&
			rDifferenceSetXRef.UpdateAction != ModelUpdateAnalysisAction.Delete &&
			rDifferenceSetXRef.UpdateAction != ModelUpdateAnalysisAction.Insert)
		{
			return -1;
		}

		// Example: left Update, right Delete passes no test above and returns 1, so the Delete
		// comes first.
		return 1;
	}
}
