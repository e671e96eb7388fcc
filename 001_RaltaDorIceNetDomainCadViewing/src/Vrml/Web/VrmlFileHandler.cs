/*
 * Delivers one content version of a stored VRML file, addressed by the id_version.wrl name that
 * the VRML player control puts in its embed source. The handler splits the requested name into
 * object id and version and loads the file. It then checks read access as the VRML configuration
 * dictates and streams the bytes of the matching version back as octet-stream.
 */
using System.IO;
using System.Web;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Domain.Cad.Viewing.Vrml.Web
{
    /// <summary>
    /// .NET / ASP.NET component to get a wrl-document
    /// from the IceNet repository.
    /// </summary>
    public class VrmlFileHandler : IceNetHttpHandler
    {
        #region Implementation of IHttpHandler
        /// <summary>
        /// <see cref="System.Web.IHttpHandler.ProcessRequest"/>
        /// </summary>
        /// <param name="ctx">HttpContext of current session.</param>
        public override void ProcessRequest(HttpContext ctx)
        {
            // For a request ending in abc_2.wrl, dropping the extension and splitting on
            // underscores gives abc and 2. A name without an underscore has no second part to
            // read.
            string[] splittedFilename = Path.GetFileNameWithoutExtension(ctx.Request.Url.AbsoluteUri).Split("_".ToCharArray());
            string objectId              = splittedFilename[0];
            // Convert.ToInt32 throws if the version part is not a whole number.
            int    objectVersion         = System.Convert.ToInt32(splittedFilename[1]);

            IFile pDoc = Repository.Get<IFile>(objectId);

            // Folder checks read access on the containing folder and Object on the file, while
            // None reads without a check.
            if (VrmlConfig.Settings[Repository].Authorization == VrmlConfig.AuthorizationStrategy.Folder)
                CheckAuthorization(pDoc.Folder, AuthorizationLevel.Read);
            else if (VrmlConfig.Settings[Repository].Authorization == VrmlConfig.AuthorizationStrategy.Object)
                CheckAuthorization(pDoc, AuthorizationLevel.Read);

            foreach (ContentVersion pVersion in pDoc.GetContentVersions())
            {
                // Only an exact version match is written. If none matches, the loop finishes and
                // the response gets no content here.
                if (pVersion.Version == objectVersion)
                {
                    ctx.Response.StatusCode = 200;
                    ctx.Response.ContentType = "application/octet-stream";
                    pDoc.ReadContent(pVersion.Version, out byte[] vrmlFile);
                    ctx.Response.OutputStream.Write(vrmlFile, 0, vrmlFile.Length);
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
