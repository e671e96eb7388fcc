/*
 * Serves the bytes of one stored content version of a repository file over HTTP, for the 3DXml
 * viewer object whose DocumentFile parameter names a file as id_version.3dxml. The request's file
 * name is split into id and version, and the file is fetched. Read access is then checked
 * according to the configured strategy, and the matching version's content is written as a binary
 * response.
 */
using System.IO;
using System.Web;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Domain.Cad.Viewing.Catia3DXml.Web
{
    /// <summary>
    /// .NET / ASP.NET component to get a 3DXml-document
    /// from the IceNet repository.
    /// </summary>
    public class Catia3DXmlFileHandler : IceNetHttpHandler
    {
        #region Implementation of IHttpHandler
        /// <summary>
        /// <see cref="System.Web.IHttpHandler.ProcessRequest"/>
        /// </summary>
        /// <param name="ctx">HttpContext of current session.</param>
        public override void ProcessRequest(HttpContext ctx)
        {
            // Path and extension are dropped before splitting, so a request ending in abc_3.3dxml
            // yields the parts abc and 3.
            string[] splittedFilename = Path.GetFileNameWithoutExtension(ctx.Request.Url.AbsoluteUri).Split("_".ToCharArray());
            string objectId            = splittedFilename[0];
            // Convert.ToInt32 throws when the second part is not a whole number.
            int objectVersion          = System.Convert.ToInt32(splittedFilename[1]);
            IFile pDoc = Repository.Get<IFile>(objectId);
            // Folder checks read access on the file's parent folder and Object on the file itself,
            // while None skips both checks.
            if (Catia3DXmlConfig.Settings[Repository].Authorization == Catia3DXmlConfig.AuthorizationStrategy.Folder)
                CheckAuthorization(pDoc.Folder, AuthorizationLevel.Read);
            else if (Catia3DXmlConfig.Settings[Repository].Authorization == Catia3DXmlConfig.AuthorizationStrategy.Object)
                CheckAuthorization(pDoc, AuthorizationLevel.Read);
            foreach (ContentVersion pVersion in pDoc.GetContentVersions())
            {
                // If no stored version equals the requested one, the loop ends and no content is
                // written.
                if (pVersion.Version == objectVersion)
                {
                    ctx.Response.StatusCode = 200;
                    ctx.Response.ContentType = "application/octet-stream";
                    pDoc.ReadContent(pVersion.Version, out byte[] file);
                    ctx.Response.OutputStream.Write(file, 0, file.Length);
                    return;
                }
            }
        }
        /// <summary>
        /// <see cref="System.Web.IHttpHandler.IsReusable"/>
        /// </summary>
        public override bool IsReusable => true;
        #endregion
    }
}
