/*
 * Attaches the displayed object to a policy whose name the user types, and detaches it from
 * policies the user selected. Both handlers work on m_pObject inside a repository transaction and
 * then redirect to the object's detail page, so a refresh shows the new state instead of repeating
 * the action.
 */
namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Studio.Web.UI.Components;
    using RaltaDor.IceNet.Sdk.Utils;
    using RaltaDor.IceNet.Web;
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using RaltaDor.IceNet.Web.UI;

    public class ObjectDetailsPolicyControl : BaseUserControl
    {
        protected IObject m_pObject;        

        protected System.Web.UI.WebControls.Button htmlBtnRemovePolicy;
        protected System.Web.UI.HtmlControls.HtmlInputText htmlAddPolicy;
        protected System.Web.UI.WebControls.Button htmlBtnAddPolicy;

        protected override void OnInit(System.EventArgs e)
        {
            Init += new System.EventHandler(this.Page_Init);
            Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }
        
        protected void Page_Init(object sender, System.EventArgs e)
        {            
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
        }    
        
        #region Accessors

        // --- Object ---
        public RaltaDor.IceNet.Core.Model.IObject Object
        {
            get
            {
                return m_pObject;
            }
            set
            {
                m_pObject = value;
            }
        }

        #endregion
       

        #region Handler

        public void AddPolicyBtn_Click(Object sender, EventArgs e)
        {
            Repository.ExecuteTransaction(new Transactional(delegate
            {             
                // The policy is looked up by the exact text typed in the input field.
                IPolicy policy = Repository.GetPolicyByName(htmlAddPolicy.Value);
                policy.AddObject(m_pObject);                
            }));
            Response.Redirect(UrlManager.GetObjectDetailUrl(Object.Id, true));
        }

        public void RemovePolicyBtn_Click(Object sender, EventArgs e)
        {
            // The policies linked to the object are fetched before the transaction; each one is
            // then removed or kept according to the checkbox state in the request.
            IPolicy[] aPolicies = Repository.GetPolicies(m_pObject);
            Repository.ExecuteTransaction(new Transactional(delegate
            {
                foreach (IPolicy policy in aPolicies)
                {
                    // A policy is selected when a request parameter named sel_policy_ followed by
                    // its URL-encoded id is present, regardless of its value.
                    string checkboxName = "sel_policy_" + IceNetWebUserControl.Url(policy.Id);
                    string sel = Request.Params[checkboxName];
                    if (sel != null)
                    {
                        policy.RemoveObject(m_pObject);
                    }
                }
            }));

            Response.Redirect(UrlManager.GetObjectDetailUrl(Object.Id, true));
        }
                        
        #endregion
    }
}
