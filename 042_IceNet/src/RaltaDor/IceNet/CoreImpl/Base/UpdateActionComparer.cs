/*
 * Sorts main-type keys by looking up each key's analysis result for the same model through the
 * analyzer and ranking their update actions, so that Delete comes before Update and Update comes
 * before Add.
 */
namespace RaltaDor.IceNet.CoreImpl.Base;

using System.Xml;
using System.Collections;
using System.Collections.Generic;

using NLog;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Xml;
using System.Collections.Concurrent;
using System.Xml.Serialization;

using CT = System.Threading.Thread;
using PIN = RaltaDor.IceNet.Core.Xml.ModelUpdateAnalysisAction;


/**
    Orders main types by the manual update action required by an XML model update.
 */
internal class UpdateActionComparer : IComparer<MainTypeAnalysisKey>
{
    private ModelUpdateAnalyzer analyzer;
    private ModelItemType model;

    public UpdateActionComparer(ModelUpdateAnalyzer analyzer, ModelItemType model)
    {
        this.analyzer = analyzer;
        this.model = model;
    }

    public int Compare(MainTypeAnalysisKey first, MainTypeAnalysisKey second)
    {
        // Without an analyzer, every pair compares as equal.
        if (this.analyzer == null)
        {
            return 0;
        }
        var a = this.analyzer.GetAnalysisResult(this.model, first.packageName, first.mainTypeName);
        var b = this.analyzer.GetAnalysisResult(this.model, second.packageName, second.mainTypeName);
        if (a.UpdateAction == b.UpdateAction)
        {
            return 0;
        }
        // Delete ranks first, so a Delete placed first wins against any differing action.
        if (a.UpdateAction == PIN.Delete)
        {
            return -1;
        }
        // Update precedes everything except Delete: for example, Update vs Add returns -1, while
        // Add vs Update falls through to the final 1.
        if (a.UpdateAction == PIN.Update && b.UpdateAction != PIN.Delete)
        {
            return -1;
        }
        if (a.UpdateAction == PIN.Add && b.UpdateAction != PIN.Delete && b.UpdateAction != PIN.Update)
        {
            return -1;
        }
        return 1;
    }
}
