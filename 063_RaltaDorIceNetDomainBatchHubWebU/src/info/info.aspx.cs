using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI.info {

    [IceNetPage(EnableStylesheet = true, StylesheetColor = IceNetStylesheetColor.Color1Shades)]
    public partial class info : IceNetWebPage {

        protected void Page_Init(object sender, EventArgs e) {

            // The browser resolves this relative image path against the page's own URL inside the
            // info folder, which is why it starts with ../.
            phFolder.Style["background"] = "url(../images/raltador_logo.gif) no-repeat right top";

            var pBaseLabel = new IceNetLabel("RaltaDor BatchHub is a component of");
            phFolder.Controls.Add(pBaseLabel);
            phFolder.Controls.Add(new IceNetLineBreak());
            phFolder.Controls.Add(new IceNetLineBreak());

            var pProductLabel = new IceNetLabel("ice.NET Platform") { CssClass = "ice_text_title" };
            // Display block puts the product title on its own line without needing another line
            // break control.
            pProductLabel.Style[HtmlTextWriterStyle.Display] = "block";
            phFolder.Controls.Add(pProductLabel);

            // The version text comes from the file version and build date of the assembly that
            // contains LocalizationHelper.
            var pVersionLabel = new IceNetLabel("Version " + ReflectionUtils.AssemblyFileVersion<LocalizationHelper>.VersionWithBuildDate);
            phFolder.Controls.Add(pVersionLabel);
            phFolder.Controls.Add(new IceNetLineBreak());
            phFolder.Controls.Add(new IceNetLineBreak());

            Label lblCopyright = new IceNetLabel("Copyright (c) ZALBEMEX GmbH. All rights reserved.");
            phFolder.Controls.Add(lblCopyright);
            phFolder.Controls.Add(new IceNetLineBreak());
            phFolder.Controls.Add(new IceNetLineBreak());  
            phFolder.Controls.Add(new IceNetLabel("Acknowledgements:"));
            phFolder.Controls.Add(new IceNetLineBreak());

            // A read-only multi-line box, eight rows high and full width, holds the
            // acknowledgements text without stretching the page.
            TextBox itbox = new IceNetTextBox();
            itbox.ReadOnly = true;
            itbox.Width = Unit.Percentage(100);
            itbox.TextMode = TextBoxMode.MultiLine;
            itbox.Rows = 8;
            itbox.Text = ReflectionUtils.GetPlatformAcknowledgementsText();
            phFolder.Controls.Add(itbox);
            phFolder.Controls.Add(new IceNetLineBreak());
        }
    }
}
