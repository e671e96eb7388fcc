using System.Web;
using System.Web.UI;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Studio.Web.UI;
using System.Web.UI.WebControls;

[IceNetPage(EnableStylesheet = true, StylesheetColor = IceNetStylesheetColor.Blue)]
public class info_info : BasePage
{
	#region Protected instance members.
	#region Auto-generated member declarations.
	protected global::System.Web.UI.HtmlControls.HtmlForm form1;
	protected global::System.Web.UI.WebControls.Panel phFolder;
	#endregion
	#endregion

	#region Page events.
	#region Page_Init
	/// <summary>This RAD designer method initializes the page and its children</summary>
	protected void Page_Init(object sender, System.EventArgs e)
	{
		// The path is relative to the page URL, because it is sent as inline CSS rather than
		// through a resolved ~ URL.
		phFolder.Style["background"] = "url(../images/raltador_logo.gif) no-repeat right top";

		Label lb_pLabel = new Label();
		lb_pLabel.Text = "ice.NET Studio";
		lb_pLabel.CssClass = "ice_text_title";
		// Block display puts the title on its own line above the version label.
		lb_pLabel.Style.Add(HtmlTextWriterStyle.Display, "block");
		phFolder.Controls.Add(lb_pLabel);

		lb_pLabel = new Label();
		// AssemblyFileVersion is generic over LocalizationHelper, so the version shown is the one
		// of the assembly that contains that type.
		lb_pLabel.Text = "Version " + ReflectionUtils.AssemblyFileVersion<LocalizationHelper>.VersionWithBuildDate;
		phFolder.Controls.Add(lb_pLabel);
		phFolder.Controls.Add(new LiteralControl("<br/>"));
		phFolder.Controls.Add(new LiteralControl("<br/>"));

		lb_pLabel = new Label();
		lb_pLabel.Text = "Copyright &copy; RaltaDor AG. All rights reserved.";
		phFolder.Controls.Add(lb_pLabel);
		phFolder.Controls.Add(new LiteralControl("<br/>"));
		phFolder.Controls.Add(new LiteralControl("<br/>"));

		phFolder.Controls.Add(new LiteralControl("Acknowledgements:"));
		phFolder.Controls.Add(new LiteralControl("<br/>"));

		TextBox lb_pAckedgementsTextBox = new TextBox();
		lb_pAckedgementsTextBox.CssClass = "ice_input";
		lb_pAckedgementsTextBox.Text = "";
		lb_pAckedgementsTextBox.ReadOnly = true;
		// Spans the full panel width; with MultiLine and 8 rows it renders as an eight-line
		// textarea.
		lb_pAckedgementsTextBox.Width = Unit.Percentage(100);
		lb_pAckedgementsTextBox.TextMode = TextBoxMode.MultiLine;
		lb_pAckedgementsTextBox.Rows = 8;
		lb_pAckedgementsTextBox.Text = ReflectionUtils.GetPlatformAcknowledgementsText();

		phFolder.Controls.Add(lb_pAckedgementsTextBox);
		phFolder.Controls.Add(new LiteralControl("<br/>"));
	}
	#endregion
	#region Page_Load
	protected void Page_Load(object sender, System.EventArgs e)
	{
	}
	#endregion
	#endregion
}
