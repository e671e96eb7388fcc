/*
 * Renders a portlet-like frame around template content as a full-width, two-row table: the first
 * row holds a caption bar and the second holds the instantiated FakePortletConetent template.
 * ParseChildren(true) makes inner markup fill the template property. CreateChildControls then
 * builds the whole tree in one pass from the current Title and template. Changing Title marks the
 * child controls as not created, so the tree is built again with the new caption. The caption
 * bar's icons are embedded web resources, so building the children needs the control to belong to
 * a Page.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
   [ParseChildren(true)]
   [DefaultProperty("FakePortletConetent")]
   public class FakePortletsFrameControl : IceNetWebControl, INamingContainer
   {
      /// <summary>
      /// WebControl hidden from the toolbox that serves as the container the template is
      /// instantiated into, so all template output can be added to the body cell as one control.
      /// </summary>
      [ToolboxItem(false)]
      public class TemplateOwner : WebControl
      {
      }

      //private member variables
      private FakePortletsFrameControl.TemplateOwner _templateOwner;
      private ITemplate _innerControl;
      private String _portletType;
      private string _strTitle;
      
      [Browsable(false)]
      [PersistenceMode(PersistenceMode.InnerProperty)]
      [DefaultValue(typeof(ITemplate), "")]
      [Description("Fake portlet template")]
      [TemplateContainer(typeof(FakePortletsFrameControl))]
      public ITemplate FakePortletConetent
      {
         get
         {
            return _innerControl;
         }
         set
         {
            _innerControl = value;
         }
      }

      public string PortletType
      {
         get
         {
            return _portletType;
         }
         set
         {
            _portletType = value;
         }
      }

      public String Title
      {
         get
         {
            return _strTitle;
         }
         set
         {
            // Null and empty titles count as equal here through Nvl with an empty default, so
            // switching between them causes no rebuild. Any other change clears
            // ChildControlsCreated, so ASP.NET runs CreateChildControls again and the caption
            // label picks up the new text.
            if(!Nvl(_strTitle,"").Equals(Nvl(value,"")))
            {
               this.ChildControlsCreated = false;
            }
            _strTitle = value;
         }
      }

      protected override void CreateChildControls()
      {
         this.CreatePortletControl();
      }

      private void CreatePortletControl()
      {
         Table main = new Table();
         main.Width = Unit.Percentage(100);
         main.CssClass = "ice_portlet";
         main.CellSpacing = 0;

         TableRow r = new TableRow();
         main.Controls.Add(r);

         TableCell c = new TableCell();
         c.CssClass = "ice_portlet_titlebar";
         c.Controls.Add(this.getPortletCaptionTable());
         r.Controls.Add(c);

         r = new TableRow();
         main.Controls.Add(r);

         c = new TableCell();
         c.CssClass = "ice_portlet_container";
         // Without a template, the body shows a red-bordered notice instead.
         if (FakePortletConetent != null)
         {
            this._templateOwner = new TemplateOwner();
            FakePortletConetent.InstantiateIn(this._templateOwner);
            c.Controls.Add(this._templateOwner);
         }
         else
         {
            c.Controls.Add(new LiteralControl("<div style='border:red solid 1px;padding:5px;'><b> Property InnerControl not set</b></div>"));
         }
         r.Controls.Add(c);
         this.Controls.Add(main);
      }

      private Table getPortletCaptionTable()
      {
         Table t = new Table();
         t.Width = Unit.Percentage(100);
         TableRow r = new TableRow();
         t.Controls.Add(r);

         TableCell c = new TableCell();
         r.Controls.Add(c);
         c.CssClass = "ice_portlet_caption";
         Label l = new Label();
         l.Text = Title;
         c.Controls.Add(l);

         c = new TableCell();
         c.CssClass = "ice_portlet_menu";
         HyperLink lnkImg = new HyperLink();
         lnkImg.CssClass = "ice_icon";
         // GetWebResourceUrl is reached through Page.ClientScript, so this runs only once the
         // control is on a Page, and the image must be embedded in this assembly under the given
         // resource name.
         lnkImg.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(FakePortletsFrameControl), "RaltaDor.IceNet.Web.Portal.UI.Images.portlet_settings.png");
         lnkImg.Style["border"] = "0px";
         c.Controls.Add(lnkImg);
         r.Controls.Add(c);

         c = new TableCell();
         c.CssClass = "ice_portlet_menu";
         c.Controls.Add(new LiteralControl("|"));
         r.Controls.Add(c);

         c = new TableCell();
         ImageButton closeImg = new ImageButton();
         closeImg.CssClass = "ice_portlet_menu";
         // The fixed ID does not clash when several frames sit on one page, because this class is
         // an INamingContainer and ASP.NET prefixes child IDs with the container's own.
         closeImg.ID = "A1";
         closeImg.ImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(FakePortletsFrameControl), "RaltaDor.IceNet.Web.Portal.UI.Images.small_x.png");
         closeImg.Style["border"] = "0px";
         c.Controls.Add(closeImg);
         r.Controls.Add(c);

         return t;
      }
   }
}
