/*
 * Creates qualifications and deletes the selected ones; the control loads no data itself, because
 * Page_Init and Page_Load are empty. Creating passes the name, display name and description to
 * CreateQualification in a transaction. Deleting destroys each qualification whose "check_quali_"
 * checkbox was posted. Both handlers check "System.All" authorization and redirect to the qfn tab
 * of administration.aspx.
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
    /// List, create and delete qualifications.
    /// </summary>
    public class AdminQualificationsControl : BaseUserControl
    {
        protected global::System.Web.UI.WebControls.Button htmlBtnDeleteQualification;
        protected global::System.Web.UI.HtmlControls.HtmlInputText htmlInputCreateQualificationName;
        protected global::System.Web.UI.HtmlControls.HtmlInputText htmlInputCreateQualificationDispName;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea htmlInputCreateQualificationDescr;
        protected global::System.Web.UI.WebControls.Button htmlBtnCreateQualification;

        protected override void OnInit(EventArgs e)
        {
            this.Init += new System.EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);

            // Call the OnInit() method of the base class
            base.OnInit(e);
        }

        public void Page_Init(object sender, EventArgs E)
        {
        }

        public void Page_Load(object sender, EventArgs E)
        {
        }

        public void DeleteQualificationBtn_Click(Object sender, EventArgs e)
        {
            // Deleting requires Write, while creating requires Administration.
            CheckAuthorization("System.All", AuthorizationLevel.Write);

            // The list is read per click, before the transaction, so the posted checkbox names are
            // matched against every qualification in the repository.
            IQualification[] aQualifications = this.Repository.GetQualifications();
            this.Repository.ExecuteTransaction(delegate ()
            {
                foreach (IQualification pQuali in aQualifications)
                {
                    // Check whether the checkbox for that entry has been checked.
                    string sCtlId = "check_quali_" + pQuali.Id;
                    // A null result means the checkbox for this id was not checked or not
                    // rendered, so that qualification is kept.
                    string[] aValues = Request.Params.GetValues(sCtlId);
                    if (aValues != null)
                    {
                        pQuali.Destroy();
                    }
                }
            });

            Response.Redirect("administration.aspx?tab=qfn");
        }

        public void CreateQualificationBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Administration);

            this.Repository.ExecuteTransaction(delegate ()
            {
                // All three values are taken from the form as posted, with no checks here.
                this.Repository.CreateQualification(this.htmlInputCreateQualificationName.Value, htmlInputCreateQualificationDispName.Value, htmlInputCreateQualificationDescr.Value);
            });

            Response.Redirect("administration.aspx?tab=qfn");
        }
    }
}
