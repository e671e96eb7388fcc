/*
 * A proxy created inside another AppDomain; its setters write that domain's static Context, so the
 * template running there sees the model.
 */
using System;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine
{
    public class Transfer : MarshalByRefObject
    {
        public void SetAnalysisResult(BoAnalysisResult pAnalysis)
        {
            Context.Analysis = pAnalysis;
        }

        public void SetContextProperties(ContextProperties contextProperties)
        {
            Context.ContextProperties = contextProperties;
        }
    }
}
