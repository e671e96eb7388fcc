/*
 * Makes the generated Swagger document list its API paths in sorted key order instead of their
 * original order.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using System.Xml.Serialization;
using Swashbuckle.Swagger;
using Swashbuckle.Application;
using RaltaDor.IceNet.Domain.BatchHub.Engine;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    public class SortingDocumentFilter : IDocumentFilter
    {
        //-----------------------------------------------------------------------------------
        // Public Members

        public void Apply(SwaggerDocument swaggerDoc, SchemaRegistry schemaRegistry, IApiExplorer apiExplorer)
        {
            // Copying the paths into a SortedDictionary makes later enumeration, including
            // serialization, follow the string order of the path keys.
            swaggerDoc.paths = new SortedDictionary<string, PathItem>(swaggerDoc.paths);
        }
    }
}
