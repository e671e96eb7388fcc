/*
 * Edits the name, display name and description of one qualification chosen by the "itemid" request
 * parameter. It is fetched in Init so that Load and UpdateBtn_Click share it, its values fill the
 * inputs only on the first request, and the click saves the posted values in one transaction.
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
  
  public class QualificationDetailsPage : BasePage {

    protected IQualification m_pQualification;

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
      // Loading in Init guarantees the object exists before Load and before postback click events
      // run.
      m_pQualification = Repository.GetQualificationById(Request.Params["itemid"]);
    }

    public void Page_Load(Object sender, EventArgs E) {
      // Leaving the inputs alone on postback preserves what the user typed until UpdateBtn_Click
      // copies it back.
      if (!IsPostBack) { // init them only the first time!
        htmlInputName.Value = m_pQualification.Name;
        htmlInputDispName.Value = m_pQualification.DisplayName;
        htmlInputDescr.Value = m_pQualification.Description;
      }
    }

    protected void UpdateBtn_Click(Object sender, EventArgs e) {
      // Write access to "System.All" is required before any of the three properties is changed.
      CheckAuthorization("System.All", AuthorizationLevel.Write);
      Repository.ExecuteTransaction(delegate {
        m_pQualification.Name = htmlInputName.Value;
        m_pQualification.DisplayName = htmlInputDispName.Value;
        m_pQualification.Description = htmlInputDescr.Value;
      });
    }
  }

}
