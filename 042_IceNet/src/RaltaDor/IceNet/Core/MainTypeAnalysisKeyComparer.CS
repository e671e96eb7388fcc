using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Xml;

namespace RaltaDor.IceNet.Core
{
  internal class MainTypeAnalysisKeyComparer: IComparer<MainTypeAnalysisKey>
  {
    private WorkWithVersionHistoryBase WorkWithVersionHistoryBase;
    private ModelUpdateAnalysisContext AnalysisContext;

    public MainTypeAnalysisKeyComparer(WorkWithVersionHistoryBase pWorkWithVersionHistoryBase, ModelUpdateAnalysisContext pAnalysisContext)
    {
      WorkWithVersionHistoryBase = pWorkWithVersionHistoryBase;
      AnalysisContext = pAnalysisContext;
    }

    public int Compare(MainTypeAnalysisKey pmtakey1, MainTypeAnalysisKey pmtakey2)
    {
      if (WorkWithVersionHistoryBase == null)
      {
        return 0;
      }
      ModelUpdateAnalysisResult a = WorkWithVersionHistoryBase.getModelUpdateAnalysisResultForMaintypesPackages(AnalysisContext, pmtakey1.packageName, pmtakey1.mainTypeName);
      ModelUpdateAnalysisResult b = WorkWithVersionHistoryBase.getModelUpdateAnalysisResultForMaintypesPackages(AnalysisContext, pmtakey2.packageName, pmtakey2.mainTypeName);
      if (a.UpdateAction == b.UpdateAction)
      {
        return 0;
      }
      if (a.UpdateAction == ModelUpdateAnalysisAction.Delete)
      {
        return -1;
      }
      if (a.UpdateAction == ModelUpdateAnalysisAction.Good && b.UpdateAction != ModelUpdateAnalysisAction.Delete)
      {
        return -1;
      }
      if (a.UpdateAction == ModelUpdateAnalysisAction.Replace && b.UpdateAction != ModelUpdateAnalysisAction.Delete && b.UpdateAction != ModelUpdateAnalysisAction.Good)
      {
        return -1;
      }
      return 1;
    }
  }
}
