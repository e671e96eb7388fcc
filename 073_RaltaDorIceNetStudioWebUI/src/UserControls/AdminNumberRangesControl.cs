/*
 * Lists, creates and deletes number ranges. Page_Init loads all ranges and sorts them by name on
 * every request, post-backs included, so the delete handler walks the same set the page listed.
 * Creating parses the minimum and an optional maximum, creates the range in a transaction and
 * redirects to its details page. Deleting destroys, in one transaction, each range whose checkbox
 * was posted, then reloads the current URL.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Service;

using Exception = System.Exception;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    /// <summary>
    /// List, create and delete number ranges.
    /// </summary>
    public class AdminNumberRangesControl : BaseUserControl
    {
        /// <summary>
        /// Set in Page_Init on every request; DeleteNumberRangeBtn_Click relies on it already being
        /// filled when the click event fires.
        /// </summary>
        protected INumberRange[] m_aNumberRanges;
        protected Button htmlBtnDeleteNumberRange;
        protected HtmlInputText htmlCreateNumberRangeName;
        protected HtmlInputText htmlCreateNumberRangeDispName;
        protected HtmlTextArea htmlCreateNumberRangeDescr;
        protected HtmlInputText htmlCreateNumberRangeMin;
        protected HtmlInputText htmlCreateNumberRangeMax;
        protected Button htmlBtnCreateNumberRange;

        protected override void OnInit(EventArgs e)
        {
            this.Init += new System.EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);

            // Call the OnInit() method of the base class
            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            m_aNumberRanges = Repository.GetNumberRanges();
            // Names are compared with string.CompareTo, which orders them by the current culture.
            Array.Sort<INumberRange>(m_aNumberRanges, delegate (INumberRange x, INumberRange y)
            {
                return x.Name.CompareTo(y.Name);
            });
        }

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public void CreateNumberRangeBtn_Click(Object sender, EventArgs e)
        {
            // Write access on "System.All" is checked before any input is parsed.
            CheckAuthorization("System.All", AuthorizationLevel.Write);

            string nrId = "";
            // Int64.Parse throws on an empty or non-numeric minimum, so nothing is created in that
            // case.
            long min = Int64.Parse(htmlCreateNumberRangeMin.Value);
            // An empty maximum becomes -1; for example, min "1" and max "" call CreateNumberRange
            // with 1 and -1.
            long max = !string.IsNullOrEmpty(htmlCreateNumberRangeMax.Value) ? Int64.Parse(htmlCreateNumberRangeMax.Value) : -1;
            Repository.ExecuteTransaction(delegate ()
            {
                // nrId is a captured local, assigned inside the transaction delegate and read
                // after ExecuteTransaction returns.
                nrId = Repository.CreateNumberRange(htmlCreateNumberRangeName.Value, htmlCreateNumberRangeDispName.Value, htmlCreateNumberRangeDescr.Value, min, max).Id;
            });

            // The new range's id is passed through Url and then appended as the nrid query value.
            Response.Redirect("numberrange_details.aspx?nrid=" + Url(nrId));
        }

        public void DeleteNumberRangeBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);

            Repository.ExecuteTransaction(delegate ()
            {
                foreach (INumberRange pNumberRange in m_aNumberRanges)
                {
                    // Check whether the checkbox for that entry has been checked.
                    string sCtlId = "delnr_" + pNumberRange.Id;
                    // A checkbox is posted only when it is checked, so GetValues returns null for
                    // unchecked rows; Request.Params also searches the query string, cookies and
                    // server variables.
                    string[] aValues = Request.Params.GetValues(sCtlId);
                    if (aValues != null)
                    {
                        // All selected ranges are destroyed in one transaction.
                        pNumberRange.Destroy();
                    }
                }
            });

            Response.Redirect(Request.Url.AbsoluteUri);
        }
    }
}
