/*
 * Renders an array of object types as a sortable five-column data table of name, display name,
 * description and the abstract and bulk flags. CreateChildControls builds the header through
 * TableBuilder and asks it for the requested sort column and direction. It sorts the array with
 * the nested ObjTypesSorter, then adds one row per type, with an optional link on the name cell.
 * Setting any of the three properties marks the child controls for rebuilding, so the table shows
 * the latest values the next time child controls are ensured.
 */
using System;
using System.Collections.Generic;

using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
	public class ObjTypesControl : IceNetWebControl 
	{
		#region FieldDeclarations
		private string m_sUrlFormat;
		private string m_sBaseUrl;
		private IObjType[] m_pObjTypes;
		#endregion

		#region Properties

		public string UrlFormat
		{
			get { return m_sUrlFormat; }
			set 
			{ 
				// The table is rebuilt only when the format text actually changes; assigning the
				// same value again keeps the existing child controls.
				if (Nvl(m_sUrlFormat,"").CompareTo(Nvl(value,"")) != 0)
					ChildControlsCreated = false; 

				m_sUrlFormat = value; 
			}
		}

		public string BaseUrl
		{
			get { return m_sBaseUrl; }
			set 
			{ 
				if (Nvl(m_sBaseUrl,"").CompareTo(Nvl(value,"")) != 0)
					ChildControlsCreated = false; 

				m_sBaseUrl = value; 
			}
		}
		
		public IObjType[] ObjTypes
		{
			get { return m_pObjTypes; }
			set 
			{ 
				// Any assignment forces a rebuild, even of the same array, because the array's
				// contents may have changed.
				ChildControlsCreated = false; 
				m_pObjTypes = value; 
			}
		}

		#endregion

		#region MethodDeclarations

		public ObjTypesControl()
		{
		}

		#endregion

		#region MethodImplementations

		protected override void CreateChildControls()
		{
			Table tblMain = new Table();
			tblMain.Width = Width;
			Controls.Add(tblMain);
			
			TableBuilder tb = new TableBuilder(tblMain, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);
			
			// Each header's second argument is the key the sorter switches on, so these five keys
			// must match the cases in Compare.
			tb.NewHeaderCell(IceNetTexts.Name, "name");
			tb.NewHeaderCell(IceNetTexts.DisplayName, "dispname");
			tb.NewHeaderCell(IceNetTexts.Description, "descr");
			tb.NewHeaderCell(IceNetTexts.Abstract, "abstract");
			tb.NewHeaderCell(IceNetTexts.Bulk, "bulk");

			// Array.Sort reorders the caller's own array in place. When no sort column is
			// requested, the list is ordered by name.
			if(m_pObjTypes != null && m_pObjTypes.Length > 0)
			{
				// sort
				Array.Sort<IObjType>(m_pObjTypes, new ObjTypesSorter(tb.GetSortBy() != null ? tb.GetSortBy() : "name", tb.GetSortDirection()));
				string imgUrl = Page.ClientScript.GetWebResourceUrl(typeof(ObjTypesControl), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.objecttype.png");
				
				foreach(IObjType objectType in m_pObjTypes)
				{
					tb.NewRow();
					// A URL format takes precedence over a base URL: with UrlFormat
					// "details.aspx?id={0}" and Id 7, the link is "details.aspx?id=7". Otherwise
					// BaseUrl gets an "otid" parameter, and with neither set the name cell has no
					// link.
					if(!String.IsNullOrEmpty(m_sUrlFormat))
						tb.NewImageTextCell(objectType.Name, imgUrl, String.Format(m_sUrlFormat, objectType.Id));
					else if(!String.IsNullOrEmpty(m_sBaseUrl))
						tb.NewImageTextCell(objectType.Name, imgUrl, RaltaDor.IceNet.Web.Utils.UrlUtils.GetUrlWithParam(m_sBaseUrl, "otid", objectType.Id));
					else
						tb.NewImageTextCell(objectType.Name, imgUrl);
					
					tb.NewCell(objectType.DisplayName);
					tb.NewCell(objectType.Description);
					// Flags are shown as lowercase "true" or "false".
					tb.NewCell(objectType.IsAbstract.ToString().ToLower());
					tb.NewCell(objectType.IsBulk.ToString().ToLower());
				}
			}
			else
			{
				tb.NewRow();
				tb.NewCell(WebTexts.NoItemsFound);
				// The message spans all five header columns, so it fills the whole row.
				tb.CurrentCell.ColumnSpan = 5;
			}
		}

		private class ObjTypesSorter : IComparer<IObjType>
		{
			#region FieldDeclarations
			string m_sSortOrder;
			SortDirection m_pDirection;

			#endregion

			#region MethodDeclarations

			public ObjTypesSorter(string sSortOrder, SortDirection pDirection)
			{
				m_sSortOrder = sSortOrder;
				m_pDirection = pDirection;
			}

			#endregion

			#region MethodImplementations
			/// <summary>
			/// An unknown sort key leaves every pair equal (0), and Descending simply negates the
			/// result. Flags compare as the strings "False" and "True", so ascending order puts
			/// false before true.
			/// </summary>
			public int Compare(IObjType x, IObjType y)
			{
				int iCompare = 0;
				switch (m_sSortOrder)
				{
					case "name":
						iCompare = String.Compare(x.Name, y.Name, StringComparison.InvariantCultureIgnoreCase);
						break;
					case "dispname":
						iCompare = String.Compare(x.DisplayName, y.DisplayName, StringComparison.InvariantCultureIgnoreCase);
						break;
					case "descr":
						iCompare = String.Compare(x.Description, y.Description, StringComparison.InvariantCultureIgnoreCase);
						break;
					case "abstract":
						iCompare = String.Compare(x.IsAbstract.ToString(), y.IsAbstract.ToString(), StringComparison.InvariantCultureIgnoreCase);
						break;
					case "bulk":
						iCompare = String.Compare(x.IsBulk.ToString(), y.IsBulk.ToString(), StringComparison.InvariantCultureIgnoreCase);
						break;
				}
				if (m_pDirection == SortDirection.Descending) iCompare *= -1;
				return iCompare;
			}
			#endregion
		}
		#endregion
		
	}
}
