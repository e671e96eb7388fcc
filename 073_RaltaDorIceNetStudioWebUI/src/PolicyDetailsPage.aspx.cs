/*
 * Edits the name and description of one policy chosen by the "itemid" request parameter and hosts
 * an authorization control bound to that policy. The policy is fetched in Init, the text fields
 * are filled only on the first request, and the click writes them back in a transaction after a
 * write check on "System.All".
 */
namespace RaltaDor.IceNet.Studio.Web.UI {
  using System;
  using System.Web;
  using System.Web.SessionState;
  using System.Web.UI;
  using System.Web.UI.WebControls;
  using System.Web.UI.HtmlControls;

  using RaltaDor.IceNet.Domain;
  using RaltaDor.IceNet.Core.Model;
  using RaltaDor.IceNet.Core.Database;
  using RaltaDor.IceNet.Web.UI;

  public class PolicyDetailsPage : BasePage {

    protected IPolicy m_pPolicy;

    protected HtmlInputText htmlInputName;
    protected HtmlTextArea htmlInputDescr;
    protected HtmlInputSubmit htmlBtnSubmit;
    protected RaltaDor.IceNet.Studio.Web.UI.UserControls.AuthorizationControl AuthCtl;

    #region Web Form Designer generated code
		
    protected override void OnInit(EventArgs e) {
      this.Init += new System.EventHandler(Page_Init);
      this.Load += new System.EventHandler(Page_Load);
      base.OnInit(e);
    }
		
    #endregion

    public void Page_Init(Object sender, EventArgs E) {
      SelectedMainTab = "Admin";
      // Fetching in Init makes the policy available to Load, which sets up AuthCtl, and to
      // UpdateBtn_Click.
      m_pPolicy = Repository.GetPolicyById(Request.Params["itemid"]);
    }

    public void Page_Load(object sender, EventArgs E) {
      // Skipping this on postback keeps the user's edits in the inputs for UpdateBtn_Click.
      if (!IsPostBack) { // init them only the first time!
        htmlInputName.Value = m_pPolicy.Name;
        htmlInputDescr.Value = m_pPolicy.Description;
      }
      // Unlike the text fields, the authorization control is given the policy's item type and id
      // on every request, postbacks included.
      AuthCtl.ItemType = AuthorizedItemType.Policy;
      AuthCtl.ItemId = m_pPolicy.Id;
    }

    protected void UpdateBtn_Click(Object sender, EventArgs e) {
      CheckAuthorization("System.All", AuthorizationLevel.Write);
      Repository.ExecuteTransaction(delegate {
        m_pPolicy.Name = htmlInputName.Value;
        m_pPolicy.Description = htmlInputDescr.Value;
      });
    }

  }

}
