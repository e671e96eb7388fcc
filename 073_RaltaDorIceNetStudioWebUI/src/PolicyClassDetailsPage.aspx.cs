/*
 * Edits the name, display name and description of one policy class chosen by the "itemid" request
 * parameter. The object is fetched during Init so that both Load and the update click handler work
 * on it. The fields are filled only on the first request, and the click writes the posted values
 * back inside a repository transaction.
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
  
  public class PolicyClassDetailsPage : BasePage {

    protected IPolicyClass m_pPolicyClass;

    protected HtmlInputText htmlInputName;
    protected HtmlInputText htmlInputDispName;
    protected HtmlTextArea htmlInputDescr;
    protected HtmlInputSubmit htmlBtnSubmit;

    #region Web Form Designer generated code
		
    protected override void OnInit(EventArgs e) {
      this.Init += new System.EventHandler(Page_Init);
      this.Load += new System.EventHandler(Page_Load);
      base.OnInit(e);
    }
		
    #endregion

    public void Page_Init(Object sender, EventArgs E) {
      SelectedMainTab = "Admin";
      // Loading here, in Init, makes the object available before Load and before postback events
      // such as UpdateBtn_Click fire.
      m_pPolicyClass = Repository.GetPolicyClassById(Request.Params["itemid"]);
    }

    public void Page_Load(Object sender, EventArgs E) {
      if (!IsPostBack) { // init them only the first time!
        // Skipping this on postback keeps the user's posted values in the inputs for
        // UpdateBtn_Click to read.
        htmlInputName.Value = m_pPolicyClass.Name;
        htmlInputDispName.Value = m_pPolicyClass.DisplayName;
        htmlInputDescr.Value = m_pPolicyClass.Description;
      }
    }

    protected void UpdateBtn_Click(object sender, EventArgs e) {
      CheckAuthorization("System.All", AuthorizationLevel.Write);
      // Write access to "System.All" is checked first, and then all three properties change
      // together in one transaction.
      Repository.ExecuteTransaction(delegate {
        m_pPolicyClass.Name = htmlInputName.Value;
        m_pPolicyClass.DisplayName = htmlInputDispName.Value;
        m_pPolicyClass.Description = htmlInputDescr.Value;
      });
    }

  }

}
