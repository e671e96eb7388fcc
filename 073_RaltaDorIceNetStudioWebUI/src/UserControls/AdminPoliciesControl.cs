/*
 * Manages policy classes and the policies that belong to them. On the first load the policy class
 * drop-down is filled, sorted by display name. The two create handlers require Administration
 * rights and add a class, or a policy in the selected class. The two delete handlers require Write
 * rights and destroy every entry whose id-based checkbox was posted. Each handler makes its
 * changes in one repository transaction and redirects to the pcy tab of administration.aspx.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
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
    /// List and create user policy classes and policies.
    /// </summary>
    public class AdminPoliciesControl : BaseUserControl
    {
        protected global::System.Web.UI.WebControls.Button htmlBtnDeletePolicyClass;
        protected global::System.Web.UI.HtmlControls.HtmlInputText htmlInputCreatePolicyClassName;
        protected global::System.Web.UI.HtmlControls.HtmlInputText htmlInputCreatePolicyClassDispName;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea htmlInputCreatePolicyClassDescr;
        protected global::System.Web.UI.WebControls.Button htmlBtnCreatePolicyClass;
        protected global::System.Web.UI.WebControls.Button htmlBtnDeletePolicy;
        protected global::System.Web.UI.HtmlControls.HtmlInputText htmlInputCreatePolicyName;
        protected global::System.Web.UI.HtmlControls.HtmlTextArea htmlInputCreatePolicyDescr;
        protected global::System.Web.UI.WebControls.DropDownList aspDdlPolicyClasses;
        protected global::System.Web.UI.WebControls.Button htmlBtnCreatePolicy;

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
            // The list is filled only on the first load, so CreatePolicyBtn_Click depends on the
            // items being restored from the post-back.
            if (IsPostBack == false)
            {
                // The items are sorted by DisplayName but labelled with Name, so the visible order
                // need not be alphabetical.
                foreach (IPolicyClass pPolicyClass in this.Repository.GetPolicyClasses().OrderBy(p => p.DisplayName))
                {
                    // The item text is Html(Name) and the value is Url(Id); CreatePolicyBtn_Click
                    // passes the selected value straight to GetPolicyClassById.
                    this.aspDdlPolicyClasses.Items.Add(new ListItem(Html(pPolicyClass.Name), Url(pPolicyClass.Id)));
                }
            }
        }

        public void DeletePolicyClassBtn_Click(Object sender, EventArgs e)
        {
            // Deleting requires only Write, while creating a class or policy requires
            // Administration.
            CheckAuthorization("System.All", AuthorizationLevel.Write);

            // The classes are read fresh on each click, before the transaction, so any class whose
            // checkbox is posted is destroyed, not only those rendered.
            IPolicyClass[] aPolicyClasses = this.Repository.GetPolicyClasses();
            this.Repository.ExecuteTransaction(delegate ()
            {
                foreach (IPolicyClass pPolicyClass in aPolicyClasses)
                {
                    // Check whether the checkbox for that entry has been checked.
                    string sCtlId = "check_policy_class_" + pPolicyClass.Id;
                    // The checkbox name is "check_policy_class_" followed by the class id; its
                    // presence in the request marks the class for deletion.
                    string[] aValues = Request.Params.GetValues(sCtlId);
                    if (aValues != null)
                    {
                        pPolicyClass.Destroy();
                    }
                }
            });

            // The redirect target is a fixed path, whatever URL this control was posted from.
            Response.Redirect("administration.aspx?tab=pcy");
        }

        public void CreatePolicyClassBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Administration);

            Repository.ExecuteTransaction(delegate ()
            {
                this.Repository.CreatePolicyClass(this.htmlInputCreatePolicyClassName.Value, this.htmlInputCreatePolicyClassDispName.Value, this.htmlInputCreatePolicyClassDescr.Value);
            });

            Response.Redirect("administration.aspx?tab=pcy");
        }

        public void DeletePolicyBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Write);

            // The same pattern as class deletion, using the "check_policy_" prefix over all
            // policies.
            IPolicy[] aPolicies = this.Repository.GetPolicies();
            this.Repository.ExecuteTransaction(delegate ()
            {
                foreach (IPolicy pPolicy in aPolicies)
                {
                    // Check whether the checkbox for that entry has been checked.
                    string sCtlId = "check_policy_" + pPolicy.Id;
                    string[] aValues = Request.Params.GetValues(sCtlId);
                    if (aValues != null)
                    {
                        pPolicy.Destroy();
                    }
                }
            });
            Response.Redirect("administration.aspx?tab=pcy");
        }

        public void CreatePolicyBtn_Click(Object sender, EventArgs e)
        {
            CheckAuthorization("System.All", AuthorizationLevel.Administration);

            string policyClassId = this.aspDdlPolicyClasses.SelectedValue;
            // The class is resolved outside the transaction from the drop-down value, then passed
            // to CreatePolicy.
            IPolicyClass pPolicyClass = this.Repository.GetPolicyClassById(policyClassId);

            this.Repository.ExecuteTransaction(delegate ()
            {
                this.Repository.CreatePolicy(this.htmlInputCreatePolicyName.Value, this.htmlInputCreatePolicyDescr.Value, pPolicyClass);
            });

            Response.Redirect("administration.aspx?tab=pcy");
        }
    }
}
