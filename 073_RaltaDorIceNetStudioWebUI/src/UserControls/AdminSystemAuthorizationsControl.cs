/*
 * Creates and deletes system authorization profiles. Creating calls CreateProfile with the entered
 * name and description. Deleting destroys every profile whose "check_sysauth_" checkbox was
 * posted. Both run in a repository transaction after a "System.All" authorization check, then
 * redirect to the sat tab of administration.aspx.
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
    /// List, create and delete system authorization profiles.
    /// </summary>
    public class AdminSystemAuthorizationsControl : BaseUserControl
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden SystemItemId;
        protected global::System.Web.UI.WebControls.Button htmlBtnDeleteSysAuth;
        protected global::System.Web.UI.HtmlControls.HtmlInputText htmlInputCreateSysAuthItemName;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea htmlInputCreateSysAuthItemDescr;
        protected global::System.Web.UI.WebControls.Button htmlBtnCreateSysAuth;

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

        public void DeleteSysAuthBtn_Click(Object sender, EventArgs e)
        {
            // Deleting requires Write, while creating requires Administration.
            CheckAuthorization("System.All", AuthorizationLevel.Write);

            // The profiles are read before the transaction, and every profile is tested against
            // the posted checkbox names.
            IProfile[] aProfiles = this.Repository.GetProfiles();
            this.Repository.ExecuteTransaction(delegate ()
            {
                foreach (IProfile pProfile in aProfiles)
                {
                    // Check whether the checkbox for that entry has been checked.
                    string sCtlId = "check_sysauth_" + pProfile.Id;
                    // Only checked boxes are posted, so a non-null result marks this profile for
                    // deletion.
                    string[] aValues = Request.Params.GetValues(sCtlId);
                    if (aValues != null)
                    {
                        pProfile.Destroy();
                    }
                }
            });

            Response.Redirect("administration.aspx?tab=sat");
        }

        public void CreateSysAuthBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Administration);

            this.Repository.ExecuteTransaction(delegate ()
            {
                // A profile needs only a name and a description, unlike the other admin lists,
                // which also take a display name.
                this.Repository.CreateProfile(this.htmlInputCreateSysAuthItemName.Value, this.htmlInputCreateSysAuthItemDescr.Value);
            });

            Response.Redirect("administration.aspx?tab=sat");
        }
    }
}
