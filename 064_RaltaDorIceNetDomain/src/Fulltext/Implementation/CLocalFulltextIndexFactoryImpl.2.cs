/*
 * Builds the local file-based fulltext index from the configuration parameters and requires a
 * BasePath entry.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Domain.FullText.Interface;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.FullText.Implementation
{
    public class CLocalFulltextIndexFactoryImpl : IFulltextIndexFactory
    {
        public IFulltextIndex CreateFulltextIndex(IDictionary<string, string> dcParameters)
        {
            string basePath;

            // A missing BasePath key throws ApplicationException. Otherwise the value is resolved
            // against the application folder before the index is created.
            if (!dcParameters.TryGetValue("BasePath", out basePath))
            {
                throw new ApplicationException("Fulltext: parameter BasePath is missing in configuration.");
            }
            basePath = PathUtils.GetAbsolutePathRelativeToApplication(basePath);

            return new CLocalFulltextIndexImpl(basePath);
        }
    }
}
