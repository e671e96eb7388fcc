/*
 * Loads the data for the implementation overview: all object types from the Repository, sorted by
 * name, and the two maps filled by GetImplementationReport, kept in protected fields; nothing is
 * rendered from this class.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Studio.Web.UI.Components;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	#region Class ModelImplRepositoryControl

	public class ModelImplRepositoryControl : BaseUserControl
	{
		protected IObjType[] m_aAllObjTypes;
		protected IDictionary<string, IDictionary<string, string>> m_dcObjTypeFactories;
		protected IDictionary<string, IDictionary<string, IList<string>>> m_dcTriggerFactories;

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			this.Init += new System.EventHandler(this.Page_Init);
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		protected void Page_Init(object sender, System.EventArgs e)
		{
		}
		#endregion

		protected void Page_Load(object sender, System.EventArgs e)
		{
			m_aAllObjTypes = this.Repository.GetObjTypes();
			// Sorts the fetched array in place by name.
			Array.Sort(m_aAllObjTypes, new CObjTypeSortComparer(SortCriteria.ByName));

			// Both maps are filled by one call through out parameters: the first is keyed twice to
			// a string, the second keyed twice to a list of strings.
			this.Repository.GetImplementationReport(out m_dcObjTypeFactories, out m_dcTriggerFactories);
		}

	}

	#endregion
}
