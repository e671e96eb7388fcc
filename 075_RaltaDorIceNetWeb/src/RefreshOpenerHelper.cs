using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace RaltaDor.IceNet.Web
{
    /// <summary>
    /// Carries the client ids of the opener page's form fields into a picker popup and writes the picked values back.
    /// The opener adds one alias per field (<see cref="AddControlAlias"/>, or a single field in <see cref="ControlId"/>)
    /// and passes <see cref="ToString"/> URL-encoded as the "ids" query value; the popup builds the helper from that
    /// value, adds its controls, registers the script and assigns the values by alias. The values are written into the
    /// opener's fields when the popup's page loads in the browser.
    /// </summary>
    public class RefreshOpenerHelper
    {
        /// <summary>Alias of the field given by <see cref="ControlId"/>.</summary>
        public const string DefaultAlias = "value";

        private readonly Dictionary<string, string> mControlIds = new Dictionary<string, string>();
        private readonly Dictionary<string, string> mValues = new Dictionary<string, string>();

        public RefreshOpenerHelper()
        {
        }

        /// <summary>
        /// The helper of the popup, from the "ids" value the opener passed: alias=clientId pairs separated by ';'.
        /// </summary>
        public RefreshOpenerHelper(string ids)
        {
            if (String.IsNullOrEmpty(ids))
                return;
            foreach (string pair in ids.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int index = pair.IndexOf('=');
                if (index < 0)
                    mControlIds[DefaultAlias] = pair;
                else
                    mControlIds[pair.Substring(0, index)] = pair.Substring(index + 1);
            }
        }

        /// <summary>Client id of the opener's only field (alias <see cref="DefaultAlias"/>).</summary>
        public string ControlId
        {
            get
            {
                string id;
                return mControlIds.TryGetValue(DefaultAlias, out id) ? id : null;
            }
            set { mControlIds[DefaultAlias] = value; }
        }

        public void AddControlAlias(string alias, string clientId)
        {
            mControlIds[alias] = clientId;
        }

        /// <summary>Sets the value that goes into the opener's field of the alias.</summary>
        public void AssignValue(string alias, string value)
        {
            mValues[alias] = value ?? "";
        }

        /// <summary>Adds the control that writes the assigned values into the opener when the page is rendered.</summary>
        public void AddRefreshOpenerControls(Control holder)
        {
            holder.Controls.Add(new RefreshOpenerScript(this));
        }

        /// <summary>Registers the client function that fills one field of the opener and raises its change event.</summary>
        public void RegisterScript(Page page)
        {
            const string script =
                "function ice_refreshOpener(id, value) {\n" +
                " if (window.opener == null || window.opener.closed) return;\n" +
                " var control = window.opener.document.getElementById(id);\n" +
                " if (control == null) return;\n" +
                " control.value = value;\n" +
                " if (typeof control.onchange == 'function') control.onchange();\n" +
                "}\n";
            page.ClientScript.RegisterClientScriptBlock(typeof(RefreshOpenerHelper), "ice_refreshOpener", script, true);
        }

        /// <summary>The alias=clientId pairs, for the "ids" query value of the popup.</summary>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in mControlIds)
            {
                if (text.Length > 0)
                    text.Append(';');
                text.Append(pair.Key).Append('=').Append(pair.Value);
            }
            return text.ToString();
        }

        private string GetAssignScript()
        {
            StringBuilder script = new StringBuilder();
            foreach (KeyValuePair<string, string> value in mValues)
            {
                string id;
                if (!mControlIds.TryGetValue(value.Key, out id))
                    continue;
                script.Append("ice_refreshOpener(\"").Append(HttpUtility.JavaScriptStringEncode(id)).Append("\", \"")
                    .Append(HttpUtility.JavaScriptStringEncode(value.Value)).Append("\");\n");
            }
            if (script.Length > 0)
                script.Append("window.close();\n");
            return script.ToString();
        }

        /// <summary>Renders the assignments made up to the page's rendering.</summary>
        private class RefreshOpenerScript : Control
        {
            private readonly RefreshOpenerHelper mHelper;

            public RefreshOpenerScript(RefreshOpenerHelper helper)
            {
                mHelper = helper;
            }

            protected override void Render(HtmlTextWriter writer)
            {
                string script = mHelper.GetAssignScript();
                if (script.Length == 0)
                    return;
                writer.Write("<script type=\"text/javascript\">\n");
                writer.Write(script);
                writer.Write("</script>");
            }
        }
    }
}
