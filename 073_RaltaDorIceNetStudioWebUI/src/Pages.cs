/*
 * Code-behind for several Studio web pages: editing documentation markup for a model item, showing
 * the last server error, listing a file content's usages and same-hash duplicates, deleting a file
 * content version, uploading new content, and downloading or previewing stored content. Each page
 * hooks its Init and Load handlers in OnInit, then reads object ids from request parameters and
 * loads the objects through the Repository. The pages that delete, upload or save check folder
 * authorization first and make the change inside Repository.ExecuteTransaction. Several pages use
 * Response.Redirect, which ends the response so that no later code in the handler runs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Globalization;
using System.Xml;

using RaltaDor.IceNet.Domain.Development.BusinessObjects;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.BusinessObjects.Queries;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Studio.Web.UI;
using RaltaDor.IceNet.Studio.Web.UI.UserControls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Studio.Web.UI
{
    /// <summary>
    /// Edits the markup text that a chosen documentation object holds for one item. The item is
    /// named by the "itp" and "iid" parameters and the documentation by "did".
    /// </summary>
    public class DocumentationTextPage : BasePage
    {
        /// <summary>
        /// Null until "did" names a documentation; Page_Load and ButtonSubmit_Click both skip their
        /// work while it is null.
        /// </summary>
        protected IDocumentation m_pDocumentation;
        protected DocumentableItemType m_itemType;
        protected string m_itemTypeXml;
        protected string m_itemName;

        protected Label aspLabelDocumentedItem;
        protected DropDownList aspDropDownListDocumentationObject;
        protected TextBox aspTextBoxMarkupText;
        protected Button aspButtonSubmit;

        protected override void OnInit(EventArgs e)
        {
            this.Init += new EventHandler(Page_Init);
            this.Load += new System.EventHandler(Page_Load);
            base.OnInit(e);
        }

        public void Page_Init(object sender, EventArgs E)
        {
            SelectedMainTab = "Model";

            string pstrDocumentationUuid = Request.Params["did"];
            string pstrItemTypeParam = Request.Params["itp"];
            string pstrItemId = Request.Params["iid"];

            // An absent or empty "did" leaves the documentation null rather than asking the
            // repository for an empty id.
            m_pDocumentation = !string.IsNullOrEmpty(pstrDocumentationUuid) ? Repository.Get<IDocumentation>(pstrDocumentationUuid) : null;
            m_itemType = DocumentableItemUtils.GetItemTypeFromUrlParam(pstrItemTypeParam);
            m_itemTypeXml = DocumentableItemUtils.GetItemTypeXml(m_itemType);
            // The item type and name resolved here are the key pair for both GetMarkupText and
            // SaveMarkupText.
            m_itemName = DocumentableItemUtils.GetItemName(Repository, m_itemType, pstrItemId);

            FindDocumentationsQueryResult[] aResults = (new FindDocumentationsQuery(Repository)).Execute(HasAuthorization("System.All", AuthorizationLevel.Administration), IceNetUserName, 10, 0);

            // If documentations exist but none is selected, the page reloads with "did" set to the
            // first result. The redirect ends the request, so the loop below only runs once a
            // documentation is set or the list is empty.
            if (aResults.Length > 0 && m_pDocumentation == null)
            {
                Response.Redirect(UrlUtils.GetUrlWithParam(Request, "did", aResults[0].Id));
            }

            foreach (FindDocumentationsQueryResult item in aResults)
            {
                ListItem li = new ListItem();
                li.Value = item.Id;
                // Example: name "Main" with description "Public" shows as "Main (Public)"; with an
                // empty description it shows as just "Main".
                li.Text = item.Name + (!string.IsNullOrEmpty(item.Description) ? " (" + item.Description + ")" : "");
                aspDropDownListDocumentationObject.Items.Add(li);

                if (item.Id == m_pDocumentation.Id)
                {
                    // The item was just appended, so Count - 1 is its index; this preselects the
                    // current documentation.
                    aspDropDownListDocumentationObject.SelectedIndex = aspDropDownListDocumentationObject.Items.Count - 1;
                }
            }
        }

        public void Page_Load(object sender, EventArgs E)
        {
            if (!IsPostBack)
            {
                // Filled only on the first request. Control events run after Load, so refilling
                // the text box on postback would overwrite the user's edits before
                // ButtonSubmit_Click reads them.
                aspLabelDocumentedItem.Text = Html(m_itemType.ToString() + " " + m_itemName);

                if (m_pDocumentation != null)
                {
                    aspTextBoxMarkupText.Text = m_pDocumentation.GetMarkupText(m_itemType, m_itemName);
                }
            }
        }

        public void DropDownListDocumentationObject_SelectionChanged(object sender, EventArgs e)
        {
            // Changing the selection reloads the page with the new "did", so Page_Init loads that
            // documentation's text from scratch.
            Response.Redirect(UrlUtils.GetUrlWithParam(Request, "did", aspDropDownListDocumentationObject.SelectedValue));
        }

        public void ButtonSubmit_Click(object sender, EventArgs e)
        {
            if (m_pDocumentation != null)
            {
                // Write access on the documentation's folder is required before saving; the save
                // runs inside a repository transaction.
                CheckAuthorization(m_pDocumentation.Folder, (int) AuthorizationLevel.Write);

                Repository.ExecuteTransaction(delegate()
                {
                    m_pDocumentation.SaveMarkupText(m_itemType, m_itemName, aspTextBoxMarkupText.Text);
                });
            }
        }
    }

    /// <summary>
    /// Renders the exception stored by the server for the failed request, then clears it.
    /// </summary>
    public class ErrorPage : BasePage
    {
        protected HtmlGenericControl htmlContainerErrorMessage;
        protected HtmlGenericControl htmlContainerErrorDetails;

        protected override void OnInit(EventArgs e)
        {
            this.Init += new EventHandler(Page_Init);
            this.Load += new System.EventHandler(Page_Load);
            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            SelectedMainTab = "";
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Exception ex = Server.GetLastError();

            // Unhandled page exceptions arrive wrapped, so the inner exception is shown when one
            // exists.
            if (ex is HttpUnhandledException)
            {
                ex = ex.InnerException ?? ex;
            }

            if (ex == null)
            {
                htmlContainerErrorMessage.Controls.Add(new LiteralControl(@"No exception available.<br/>"));
            }
            else if (ex is AuthorizationException)
            {
                AuthorizationException authorizationEx = ex as AuthorizationException;
                // Authorization errors show a message looked up from the repository, and the
                // exception's own text goes into the details area.
                AuthorizationExceptionInfo exceptionInfo = DatabaseUtils.GetAuthorizationExceptionInfo(Repository, authorizationEx);

                htmlContainerErrorMessage.Controls.Add(new LiteralControl(@"Error ICE-" + authorizationEx.ErrorCode + @": " + Html(exceptionInfo.Message) + @"<br/>"));
                htmlContainerErrorDetails.Controls.Add(new LiteralControl(Html(authorizationEx.Message) + @"<br/>"));
            }
            else if (ex is IceNetException)
            {
                IceNetException iceEx = ex as IceNetException;

                htmlContainerErrorMessage.Controls.Add(new LiteralControl("Error ICE-" + iceEx.ErrorCode + @": " + Html(ex.Message)));
                // The text is HTML-encoded before newlines become "<br/>", so the inserted tags
                // stay markup while the trace text itself is escaped. The full trace appears only
                // when the runtime ErrorDetails setting is on.
                htmlContainerErrorDetails.Controls.Add(new LiteralControl(Html(WebConfig.Settings.Runtime.ErrorDetails
                    ? ExceptionUtils.BuildCompleteStackTrace(ex)
                    : WebTexts.ErrorDetailsDisabledByConfiguration).Replace("\n", "<br/>")));
            }
            else
            {
                htmlContainerErrorMessage.Controls.Add(new LiteralControl("Error: " + Html(ex.Message)));
                htmlContainerErrorDetails.Controls.Add(new LiteralControl(Html(WebConfig.Settings.Runtime.ErrorDetails
                    ? ExceptionUtils.BuildCompleteStackTrace(ex)
                    : WebTexts.ErrorDetailsDisabledByConfiguration).Replace("\n", "<br/>")));
            }

            // Checked separately from the chain above, so the licensing link is appended after
            // whatever details that chain wrote.
            if (ex is LicenseException)
            {
                HyperLink aspHyperLink = new HyperLink();
                aspHyperLink.Text = "licensing page";
                aspHyperLink.NavigateUrl = "~/license.aspx";

                htmlContainerErrorDetails.Controls.Add(new LiteralControl(@"<br/><br/><br/>"));
                htmlContainerErrorDetails.Controls.Add(new LiteralControl(@"For problems concerning licensing topics, you might want to navigate to the "));
                htmlContainerErrorDetails.Controls.Add(aspHyperLink);
                htmlContainerErrorDetails.Controls.Add(new LiteralControl(@" ."));
            }

            // Clearing the error lets this page render as a normal response instead of the
            // server's default error output.
            Server.ClearError();
        }
    }

    /// <summary>
    /// Loads a file content by the "fcuuid" parameter, together with its usages and any other
    /// contents that share its hash; the markup reads these fields.
    /// </summary>
    public class FileContentDetailsPage : BasePage
    {
        protected FileContent m_sFileContent;
        /// <summary>
        /// Starts as an empty array so a content without a hash shows no duplicates rather than a
        /// null list.
        /// </summary>
        protected FileContent[] m_aFileContentDuplicates = new FileContent[0];
        protected FileContentUsage[] m_aFileContentUsages;

        protected override void OnInit(System.EventArgs e)
        {
            this.Init += new System.EventHandler(Page_Init);
            this.Load += new System.EventHandler(Page_Load);
            base.OnInit(e);
        }

        public void Page_Init(object sender, EventArgs E)
        {
        }

        public void Page_Load(object sender, EventArgs E)
        {
            m_sFileContent = Repository.GetFileContentByUuid(Request.Params["fcuuid"]);
            m_aFileContentUsages = Repository.GetFileContentUsageByUuid(m_sFileContent.Uuid);

            if (!string.IsNullOrEmpty(m_sFileContent.Hash))
            {
                // Contents with an equal hash are fetched, then the content itself is removed.
                // Example: if hash H matches contents A and B and this is A, only B remains.
                m_aFileContentDuplicates = Repository.GetFileContentList(FileContentFilter.HashEquals, null, DateTime.MinValue, DateTime.MinValue, null, m_sFileContent.Hash, -1);
                m_aFileContentDuplicates = Array.FindAll<FileContent>(m_aFileContentDuplicates, delegate(FileContent fc) { return fc.Uuid != m_sFileContent.Uuid; });
            }
        }
    }

    /// <summary>
    /// Deletes one content version of a file during Init and redirects back to the file's details
    /// tab; the page renders nothing of its own.
    /// </summary>
    public class FileDeletePage : BasePage
    {
        protected override void OnInit(EventArgs e)
        {
            this.Init += new EventHandler(Page_Init);
            base.OnInit(e);
        }

        public void Page_Init(object sender, EventArgs E)
        {
            string strFileId = Request["oid"];
            // Convert.ToInt32 turns a missing "ver" into 0 and throws FormatException on
            // non-numeric text.
            int version = Convert.ToInt32(Request["ver"]);
            IFile pFile = Repository.Get<IFile>(strFileId);

            CheckAuthorization(pFile.Folder, (int) AuthorizationLevel.Write);

            ContentVersion pContentVersion = pFile.GetContentVersion(version);

            Repository.ExecuteTransaction(delegate()
            {
                pFile.DestroyContentVersion(version);
            });

            // The invariant-culture id is URL-encoded so the redirect lands on the object details
            // page with the File custom tab open.
            Response.Redirect("~/object_details.aspx?oid=" + HttpUtility.UrlEncode(pFile.Id.ToString(CultureInfo.InvariantCulture)) + "&tab=custom&custom_tab=File");
        }
    }

    /// <summary>
    /// Uploads new content to a file, either as a new version or not, into a vault the user picks.
    /// </summary>
    public class FileEditPage : BasePage
    {
        protected RaltaDor.IceNet.Core.Model.File.IFile m_pFile;

        protected HtmlInputHidden htmlRefreshOpener;
        protected HtmlGenericControl CustomControl;
        protected BreadCrumbControl htmlBreadCrumbCtrl;
        protected HtmlInputText htmlInputDescription;
        protected HtmlInputFile htmlInputFile;
        protected HtmlInputCheckBox htmlCheckBoxNewVersion;
        protected DropDownList htmlVaultList;
        protected HtmlInputButton htmlButtonUpload;
        protected HtmlGenericControl htmlSpanErrorMessage;
        protected HtmlGenericControl htmlSpanErrorMessageDetails;

        protected override void OnInit(EventArgs e)
        {
            this.Init += new EventHandler(Page_Init);
            this.Load += new System.EventHandler(Page_Load);
            base.OnInit(e);
        }

        public void Page_Init(object sender, EventArgs e)
        {
            m_pFile = Repository.Get<IFile>(Request.Params["oid"]);
            // Write access on the file's folder is checked before the form is shown, so every
            // later postback has passed this check too.
            CheckAuthorization(m_pFile.Folder, (int)AuthorizationLevel.Write);

            const string styleSheetResourceName = "RaltaDor.IceNet.Web.UI.Styles.ice.css";

            // The web resource URL contains query characters, so it is HTML-encoded before being
            // placed inside the href attribute.
            Page.Header.Controls.Add(new LiteralControl("\n" +
                "<link href=\"" + HttpUtility.HtmlEncode(ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), styleSheetResourceName)) + "\" type=\"text/css\" rel=\"stylesheet\" />"));
        }

        public void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The vault list is filled only on the first request; on postback view state keeps
                // the items and the user's selection.
                IVault[] aVaults = Repository.GetVaults();

                foreach (IVault v in aVaults)
                {
                    htmlVaultList.Items.Add(new ListItem(v.DisplayName, v.Name));
                }
            }

            // These are reset on every request so that the refresh marker and error texts from an
            // earlier postback don't carry over; the click handler runs after Load and can set
            // them again.
            htmlRefreshOpener.Value = "";
            htmlBreadCrumbCtrl.TheObject = m_pFile;
            htmlSpanErrorMessage.InnerText = "";
            htmlSpanErrorMessageDetails.InnerText = "";
        }

        protected void UploadBtn_Click(Object Source, EventArgs e)
        { 
            // An upload with no posted file or zero length does nothing.
            if (htmlInputFile.PostedFile != null && htmlInputFile.PostedFile.ContentLength > 0)
            {
                try
                {
                    BinaryReader r = new BinaryReader(htmlInputFile.PostedFile.InputStream);
                    // The whole stream length is read in one call; ReadBytes returns fewer bytes
                    // only if the stream ends early.
                    byte[] content = r.ReadBytes((int)htmlInputFile.PostedFile.InputStream.Length);

                    bool bNewVersion = htmlCheckBoxNewVersion.Checked;
                    // The vault name and the checkbox value are read before the transaction, and
                    // the delegate uses the copies.
                    string vaultName = htmlVaultList.SelectedItem.Value;

                    Repository.ExecuteTransaction(delegate()
                    {
                        m_pFile.WriteContent(bNewVersion, htmlInputDescription.Value, vaultName, Path.GetFileName(htmlInputFile.PostedFile.FileName), content);
                    });
                }
                catch (VaultProtocolException ex)
                {
                    htmlSpanErrorMessage.InnerText = ex.Message;
                    htmlSpanErrorMessageDetails.InnerText = ex.Details;
                }
                catch (Exception ex)
                {
                    ExceptionUtils.Touch(ex);
                    throw;
                }

                // Set after the try, so any posted non-empty file that raised no other exception
                // marks the opener for refresh, including when a vault error was shown.
                htmlRefreshOpener.Value = "X";
            }
        }
    }

    /// <summary>
    /// Sends a file content version to the browser, either through a vault download link or by
    /// streaming the bytes, or as a chart's PNG preview.
    /// </summary>
    public class FileViewPage : BasePage
    {
        protected HtmlGenericControl htmlSpanErrorMessage;
        protected HtmlGenericControl htmlSpanErrorMessageDetails;

        protected override void OnInit(EventArgs e)
        {
            this.Init += new EventHandler(Page_Init);
            this.Load += new System.EventHandler(Page_Load);
            base.OnInit(e);
        }

        public void Page_Init(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            string strFileId = Request["oid"];
            int version = Convert.ToInt32(Request["ver"]);
            IFile pFile = Repository.Get<IFile>(strFileId);

            // Read access on the file's folder is enough for viewing.
            CheckAuthorization(pFile.Folder, (int)AuthorizationLevel.Read);

            ContentVersion pContentVersion = pFile.GetContentVersion(version);
            IVault vault = Repository.GetVaultByName(pContentVersion.VaultName);

            // Vaults whose protocol can build URLs serve the download themselves. The redirect
            // ends the request, so the streaming code below runs only for other vaults.
            IVaultUrlBuilder urlBuilder = vault.GetProtocol() as IVaultUrlBuilder;

            if (urlBuilder != null)
            {
                // The link is built as an attachment download with a generic binary type and
                // expires 30 minutes after the current UTC time.
                string redirectUrl = urlBuilder.BuildDownloadUrl(
                    true,
                    pContentVersion.ContentUuid,
                    DateTime.UtcNow + TimeSpan.FromMinutes(30),
                    pContentVersion.FileName,
                    "application/octet-stream",
                    "attachment");

                Response.Redirect(redirectUrl);
            }

            try
            {
                byte[] aContent;

                pFile.ReadContent(pContentVersion.Version, out aContent);

                // Clears any buffered page output so that only the file bytes or image go to the
                // client.
                Response.Clear();

                // The PNG preview applies only when mode is "chartpng" and the file is of the
                // chart object type; otherwise the raw bytes are downloaded.
                if (Request["mode"] == "chartpng" && ((IObject)pFile).IsOf(Repository.GetObjTypeByName("IceNet.Development.Chart")))
                {
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, loading the XML does not fetch any external DTDs or
                    // entities.
                    doc.XmlResolver = null;

                    doc.Load(new MemoryStream(aContent));

                    // The preview is a base64 PNG stored in the Image element under
                    // Chart/CustomChartData/Preview; if that element is absent, a plain error text
                    // is written instead.
                    XmlElement el = doc.SelectSingleNode("/Chart/CustomChartData/Preview/Image") as XmlElement;

                    if (el != null)
                    {
                        byte[] bytes = Convert.FromBase64String(el.InnerText);

                        Response.ContentType = "image/png";
                        Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    else
                    {
                        Response.Write("Error loading chart preview.");
                    }
                }
                else
                {
                    // Content-Disposition carries the stored file name so the browser saves the
                    // download under that name.
                    Response.AddHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", pContentVersion.FileName));
                    Response.AddHeader("Content-Length", aContent.Length.ToString());
                    Response.ContentType = "application/octet-stream";
                    Response.OutputStream.Write(aContent, 0, aContent.Length);
                }

                // Ending the response here stops the page markup from being appended after the
                // file bytes.
                Response.End();
            }
            catch (VaultProtocolException ex)
            {
                htmlSpanErrorMessage.InnerText = ex.Message;
                htmlSpanErrorMessageDetails.InnerText = ex.Details;
            }
        }
    }
}
