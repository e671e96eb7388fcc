/*
 * Orders main type keys by the update action the analyzer reports for each: deleted files first,
 * then overwritten, then possibly changed, then the rest, with equal actions comparing as equal.
 */
using System.Collections;
using System.Collections.Generic;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Xml;

class MainTypeAnalysisKeyComparer : IComparer<MainTypeAnalysisKey> {
    //
    // Membervariablen

    IceNetModelUpdateAnalyzer analyzer;
    /// <summary>
    /// Passed unchanged into every AnalyzeMainType call.
    /// </summary>
    ModelUpdateSupport support;

    //
    // Konstruktor

    public MainTypeAnalysisKeyComparer (
            IceNetModelUpdateAnalyzer pAnalyzer,
            ModelUpdateSupport pSupport
            ) {
        analyzer = pAnalyzer;
        support = pSupport;
    }

    //
    // IComparer

    public int Compare (
            MainTypeAnalysisKey pKeyA,
            MainTypeAnalysisKey pKeyB
            ) {
        // Without an analyzer every pair compares equal, so no key is ranked before another.
        if (analyzer == null) {
            return 0;
        }
        // Both keys are analyzed afresh on every comparison, since nothing is cached between
        // calls.
        ModelUpdateAnalysisResult MurA
                = analyzer.AnalyzeMainType (
                    support,
                    pKeyA.packageName,
                    pKeyA.mainTypeName
                    );
        ModelUpdateAnalysisResult MurB
                = analyzer.AnalyzeMainType (
                    support,
                    pKeyB.packageName,
                    pKeyB.mainTypeName
                    );
        if (MurA.UpdateAction == MurB.UpdateAction) {
            return 0;
        }
        // Equal actions have already returned, so deleted ranks before any other action here.
        if (MurA.UpdateAction
                == ModelUpdateAnalysisAction.FileDeleted) {
            return -1;
        }
        if (MurA.UpdateAction
                == ModelUpdateAnalysisAction.FileOverwritted
                && (MurB.UpdateAction
                    != ModelUpdateAnalysisAction.FileDeleted)) {
            return -1;
        }
        // A possibly changed file precedes everything except deleted and overwritten files.
        if (MurA.UpdateAction
                == ModelUpdateAnalysisAction.FileMayChanged
                && (MurB.UpdateAction
                    != ModelUpdateAnalysisAction.FileDeleted)
                && (MurB.UpdateAction
                    !=
                    ModelUpdateAnalysisAction.FileOverwritted)) {
            return -1;
        }
        // All remaining cases place A after B; for example, A overwritten and B deleted gives 1.
        return 1;
    }
}
