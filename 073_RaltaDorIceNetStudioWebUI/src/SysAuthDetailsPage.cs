/*
 * Edits the name and description of one profile, chosen by the "itemid" request parameter, on the
 * admin tab, and points the embedded authorization control at that profile.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using RaltaDor.IceNet.Studio.Web.UI.UserControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;


namespace RaltaDor.IceNet.Studio.Web.UI
{
  public class SysAuthDetailsPage : BasePage
  {
    protected IProfile m_pProfile;
    protected HtmlInputHidden SystemItemId;
    protected HtmlInputText htmlInputName;
    protected HtmlTextArea htmlInputDescr;
    protected HtmlInputSubmit htmlBtnSubmit;
    protected AuthorizationControl AuthCtl;

    protected override void OnInit(EventArgs e) {
      this.Init += new EventHandler(Page_Init);
      this.Load += new EventHandler(Page_Load);
      base.OnInit(e);
    }

    public void Page_Init(Object sender, EventArgs E) {
      SelectedMainTab = "Admin";

      // Loaded in Init on every request so that Page_Load and UpdateBtn_Click can both use
      // m_pProfile.
      m_pProfile = Repository.GetProfileById(Request.Params["itemid"]);
    }

    public void Page_Load(Object sender, EventArgs E) {
      if (!IsPostBack) {
        htmlInputName.Value  = m_pProfile.Name;
        htmlInputDescr.Value = m_pProfile.Description;
      }

      // Set on every request, postbacks included, so the authorization control always targets this
      // profile.
      AuthCtl.ItemType = AuthorizedItemType.Profile;
      AuthCtl.ItemId   = m_pProfile.Id;
    }

    protected void UpdateBtn_Click(object sender, EventArgs e) {
      // Requires write rights on "System.All". No redirect follows the transaction, so the same
      // page is rendered again showing the posted values.
      CheckAuthorization("System.All", AuthorizationLevel.Write);

      Repository.ExecuteTransaction(new Transactional(delegate() {
        m_pProfile.Name        = htmlInputName.Value;
        m_pProfile.Description = htmlInputDescr.Value;
      }));
    }
  }
}
