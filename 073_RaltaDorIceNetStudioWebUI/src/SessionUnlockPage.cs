/*
 * Lets the signed-in user drop their stored session entry and returns them to the login page; its
 * Init and Load handlers do nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using RaltaDor.IceNet.Studio.Web.UI.UserControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web;


namespace RaltaDor.IceNet.Studio.Web.UI
{
  public class SessionUnlockPage : BasePage
  {
    protected Button Button1;

    protected override void OnInit(EventArgs e) {
      this.Init += new EventHandler(Page_Init);
      this.Load += new EventHandler(Page_Load);
      base.OnInit(e);
    }

    public void Page_Init(Object sender, EventArgs e) {
    }

    protected void Page_Load(object sender, EventArgs e) {
    }

    protected void ButtonFree_Click(object sender, EventArgs e) {
      // The session entry is removed by the current user's name before the redirect to login.aspx.
      Repository.Database.SessionDelSid(this.IceNetUserName);
      this.Response.Redirect("login.aspx");
    }
  }
}
