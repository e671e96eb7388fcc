/*
 * Accepts an uploaded model package, either one XML document or a zip whose every entry is an XML
 * document, and collects the "Model" child of each document root into one list. The radio buttons
 * then decide what happens to that list: a coloured preview tree, a plain-text step listing, an
 * update inside a repository transaction, or a fresh import. The three checkboxes are copied onto
 * the preview or updater before its UpdateModel call. Only the update and import paths end with a
 * redirect to the model page; both preview modes stay on the page and render their report.
 */
namespace RaltaDor.IceNet.Studio.Web.UI
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Collections.Generic;
	using System.Linq;
	using System.Net;
	using System.Text;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using RaltaDor.IceNet.Core;
	using RaltaDor.IceNet.Core.Database;
	using RaltaDor.IceNet.Core.Model;
	using RaltaDor.IceNet.Core.Xml;
	using RaltaDor.IceNet.Domain;
	using RaltaDor.IceNet.Web.UI;
	using RaltaDor.IceNet.Sdk;
	using ICSharpCode.SharpZipLib.Zip;
	using RaltaDor.IceNet.Sdk.Xml;

	public class PackageUploadXmlPage : BasePage
	{
		#region INIT
		protected HtmlInputFile htmlFile;
		protected System.Web.UI.WebControls.RadioButton aspRadioButtonImport;
		protected System.Web.UI.WebControls.RadioButton aspRadioButtonUpdate;
		protected System.Web.UI.WebControls.RadioButton aspRadioButtonPreview;
		protected System.Web.UI.WebControls.CheckBox aspCheckBoxUseAnalysis;
		protected System.Web.UI.WebControls.RadioButton aspRadioButtonGenUpdStep;
		protected System.Web.UI.WebControls.CheckBox aspCheckBoxAllowMainTypeTravel;
		protected System.Web.UI.WebControls.CheckBox aspCheckBoxAllowAttrTravel;
		protected HtmlInputButton htmlButtonUpload;
		protected HtmlGenericControl htmlReportContainer;
		#endregion INIT

		#region Web Control Event Handler
		// Controller
		protected override void OnInit(EventArgs e)
		{
			Init += new EventHandler(Page_Init);
			Load += new EventHandler(Page_Load);
			base.OnInit(e);
		}

		protected void Page_Init(object sender, EventArgs e)
		{
            SelectedMainTab = "Model";
		}

		protected void Page_Load(object sender, EventArgs e)
		{
		}

		// Import Packages
		protected void ButtonUpload_Click(Object Source, EventArgs e)
		{
			// Authorization is checked before the posted file is read. With no file, or a
			// zero-length one, the handler does nothing further, so no redirect happens either.
			CheckAuthorization("System.Development", AuthorizationLevel.Write);
			if (htmlFile.PostedFile != null && htmlFile.PostedFile.ContentLength > 0)
			{
				Stream stream = htmlFile.PostedFile.InputStream;
				ICollection<XmlElement> modelRootElements = new List<XmlElement>();
				// The choice between zip and single XML rests only on the file name ending,
				// compared after ToLower, so "PKG.ZIP" also goes down the zip path.
				if (htmlFile.PostedFile.FileName.ToLower().EndsWith(".zip"))
				{
					ZipInputStream zip = new ZipInputStream(htmlFile.PostedFile.InputStream);
					// After GetNextEntry the zip stream sits on that entry's data, so each Load
					// reads exactly one entry. Every entry must hold well-formed XML, or Load
					// throws before anything is applied.
					while (zip.GetNextEntry() != null)
					{
						stream = zip;
						XmlDocument xmlDoc = new XmlDocument();
						// With no resolver, loading does not fetch external DTDs or entities that
						// the uploaded XML refers to.
						xmlDoc.XmlResolver = null;
						xmlDoc.Load(stream);
						modelRootElements.Add(xmlDoc.DocumentElement["Model"]);
					}

				}
				else
				{
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.XmlResolver = null;
					xmlDoc.Load(stream);
					modelRootElements.Add(xmlDoc.DocumentElement["Model"]);
				}
				if (aspRadioButtonPreview.Checked)
				{
                    IXmlModelUpdatePreview preview = XmlFactory.CreateModelUpdatePreview(Repository);
					preview.UseAdvancedAnalysis = aspCheckBoxUseAnalysis.Checked;
					preview.AllowMainTypeTravel = aspCheckBoxAllowMainTypeTravel.Checked;
					preview.AllowAttributeTravel = aspCheckBoxAllowAttrTravel.Checked;
					// Both preview modes and the updater are configured the same way, with package
					// sorting always on, so a preview reflects what an update with the same
					// checkboxes would do.
					preview.AllowPackageSorting = true;
					preview.UpdateModel(modelRootElements);

                    foreach (ModelUpdatePreviewResultItem resultItem in preview.Result)
					{
						Label label = new Label();
						label.Text = resultItem.Text;
						label.ForeColor = resultItem.IsChange ? System.Drawing.Color.Red : System.Drawing.Color.Blue;

						HtmlGenericControl helper = new HtmlGenericControl("p");
						// Each level adds 4em of indent, so a Level 2 item gets margin-left "8em".
						// Changed items show red and unchanged ones blue.
						helper.Style["margin-left"] = (resultItem.Level * 4).ToString() + "em";
						helper.Controls.Add(label);
						htmlReportContainer.Controls.Add(helper);
					}

				}
				else if (aspRadioButtonGenUpdStep.Checked)
				{
                    IXmlModelUpdatePreview preview = XmlFactory.CreateModelUpdateStepPreview(Repository);
					preview.UseAdvancedAnalysis = aspCheckBoxUseAnalysis.Checked;
					preview.AllowMainTypeTravel = aspCheckBoxAllowMainTypeTravel.Checked;
					preview.AllowAttributeTravel = aspCheckBoxAllowAttrTravel.Checked;
					preview.AllowPackageSorting = true;
					preview.UpdateModel(modelRootElements);

					StringBuilder helper = new StringBuilder();	
					foreach(var resultItem in preview.Result) 
					{
						// Indentation here is 4 spaces per level, so Level 2 gives 8 spaces. The
						// text is HTML-encoded because the result is written out as raw literal
						// markup.
						helper.Append(string.Concat(Enumerable.Repeat<string>(" ", 4 * resultItem.Level)));
						helper.Append(WebUtility.HtmlEncode(resultItem.Text));
						helper.AppendLine();	
					}
					
					var control = new WebControl(HtmlTextWriterTag.Pre);
					// HTML parsing drops a newline that directly follows a pre start tag, so this
					// leading newline keeps the first line's indentation intact.
					control.Controls.Add(new LiteralControl("\n" + helper.ToString()));
					htmlReportContainer.Controls.Add(control);
				}
				else if (aspRadioButtonUpdate.Checked || aspCheckBoxUseAnalysis.Checked)
				{
					// Running inside ExecuteTransaction applies all collected model roots as one
					// unit.
					Repository.ExecuteTransaction(delegate {
                        IXmlModelUpdater updater = XmlFactory.CreateModelUpdater(Repository);
						updater.AllowPackageSorting = true;
						updater.UseAdvancedAnalysis = aspCheckBoxUseAnalysis.Checked;
						updater.AllowMainTypeTravel = aspCheckBoxAllowMainTypeTravel.Checked;
						updater.AllowAttributeTravel = aspCheckBoxAllowAttrTravel.Checked;
						updater.UpdateModel(modelRootElements);
					});
				}
				else
				{
					Repository.ExecuteTransaction(delegate {
						XmlFactory.CreateModelImporter(Repository).ImportModel(modelRootElements);
					});
				}
				// A redirect would discard the report controls just added, so it happens only
				// after an update or an import.
				if (!aspRadioButtonPreview.Checked && !aspRadioButtonGenUpdStep.Checked)
				{
					Response.Redirect("model.aspx");
				}
			}
		}

		#endregion Web Control Event Handler
	}
}
