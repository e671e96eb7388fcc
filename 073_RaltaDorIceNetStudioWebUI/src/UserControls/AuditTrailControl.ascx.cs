/*
 * Shows the audit trail of a traceable object as indented XML text. The hosting page sets Object,
 * which casts the value to ITraceable and rejects anything else. Page_Load then loads the trail
 * XML into a document, writes it out again with indentation, and places the HTML-encoded result in
 * a pre block. Page_Load depends on Object having been set, since it reads m_pTraceable directly.
 */
using System;
using System.Data;
using System.Web;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Studio.Web.UI.Components;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	public class AuditTrailControl : BaseUserControl, ICustomControl
	{
		protected ITraceable m_pTraceable;
		protected string m_userName;

		protected System.Web.UI.WebControls.PlaceHolder aspPlaceHolderAuditTrail;
		
		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Init += new System.EventHandler(this.Page_Init);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region ICustomControl Implementations
		public IObject Object
		{
			get
			{
				return m_pTraceable;
			}
			set
			{
				// When Cast yields null, the exception is thrown here rather than as a null
				// reference later in Page_Load.
				ITraceable traceable = value.Cast<ITraceable>();
				if (traceable == null) { throw new System.ApplicationException("Object of type ITraceable expected"); }
			   	
				m_pTraceable = traceable;
			}
		}
		#endregion

		public string UserName
		{
			get { return m_userName; }
			set { m_userName = value; }
		}

		protected void Page_Init(object sender, EventArgs e)
		{
		}
		
		protected void Page_Load(object sender, EventArgs e)
		{
			XmlDocument document = new XmlDocument();
			// Turning off PreserveWhitespace drops the source formatting, so the writer's Indent
			// setting decides the layout.
			document.PreserveWhitespace = false;
			document.Load(m_pTraceable.GetAuditTrailXmlReader("auditTrail"));

			XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
			xmlWriterSettings.Encoding = new UTF8Encoding(false);
			xmlWriterSettings.ConformanceLevel = ConformanceLevel.Document;
			xmlWriterSettings.Indent = true;

			StringBuilder sb = new StringBuilder();
			using (XmlWriter xmlWriter = XmlWriter.Create(sb, xmlWriterSettings))
			{
				document.Save(xmlWriter);
			}

			// Html encodes the markup so the tags are shown as text inside the pre block instead
			// of being parsed by the browser.
			aspPlaceHolderAuditTrail.Controls.Add(new LiteralControl("<pre>" + Html(sb.ToString()) + "</pre>"));
		}
	}
}
