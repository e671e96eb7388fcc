/*
 * Base for the Studio pages. It hooks a load handler during init and exposes the selected main tab
 * of the master page. It also looks up localized texts in the global StudioTexts resource.
 */
using System;
using System.Web;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Domain.UserManagement;

namespace RaltaDor.IceNet.Studio.Web.UI
{
    public abstract class BasePage : IceNetWebPage
    {
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.wb.ui");

        public interface IStudioMasterPage
        {
            string SelectedMainTab { get; set; }
        }

        override protected void OnInit(EventArgs e)
        {
            this.Load += new EventHandler(this.BasePage_Load);

            base.OnInit(e);
        }

        private void BasePage_Load(object sender, EventArgs e)
        {
        }

        protected string SelectedMainTab
        {
            // The cast requires a master page that implements IStudioMasterPage. Any other master
            // throws InvalidCastException.
            get { return ((IStudioMasterPage)Master).SelectedMainTab; }
            set { ((IStudioMasterPage)Master).SelectedMainTab = value; }
        }

        public static string L10n(string textId)
        {
            // When the key is missing, the result is the id in brackets, for example "[SaveBtn]",
            // instead of null, so the missing text stays visible.
            return (string)HttpContext.GetGlobalResourceObject("StudioTexts", textId) 
                ?? "[" + textId + "]";
        }
    }
}
