using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
  /// <summary>
  /// The select button beside one or more input controls: a click asks the page for the select menu that
  /// <see cref="SelectMenuManager"/> builds (script showSelectMenu) and shows it in the link's own panel; the menu
  /// writes the chosen values into the associated controls. <see cref="UserParams"/> travel with the request.
  /// </summary>
  public class SelectLink : WebControl
  {
    private readonly Control[] m_associatedControls;

    public SelectMenuBuilder SelectMenuManager;
    public IceNetAjaxAttributesCollection UserParams = new IceNetAjaxAttributesCollection();
    public string Text = "...";

    public SelectLink(Control[] associatedControls) : base(HtmlTextWriterTag.Span)
    {
      m_associatedControls = associatedControls;
    }

    protected override void RenderContents(HtmlTextWriter writer)
    {
      BuildSelectActionParameters parameters = new BuildSelectActionParameters();
      parameters.SelectPanelId = ClientID + "_panel";
      parameters.SelectMenuManagerIdentifier = SelectMenuManager.GetResponsBuilderIdentifier();
      parameters.UserParams = UserParams;
      parameters.AssociatedControlClientIds = new string[m_associatedControls.Length];
      for (int i = 0; i < m_associatedControls.Length; i++)
      {
        parameters.AssociatedControlClientIds[i] = m_associatedControls[i].ClientID;
      }
      writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
      writer.AddAttribute(HtmlTextWriterAttribute.Onclick, SelectMenuBuilder.BuildSelectActionExecutor(parameters));
      writer.RenderBeginTag(HtmlTextWriterTag.A);
      writer.WriteEncodedText(Text);
      writer.RenderEndTag();
      writer.AddAttribute(HtmlTextWriterAttribute.Id, parameters.SelectPanelId);
      writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
      writer.RenderBeginTag(HtmlTextWriterTag.Div);
      writer.RenderEndTag();
    }
  }
}
