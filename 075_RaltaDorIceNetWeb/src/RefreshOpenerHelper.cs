using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web
{
    /// <summary>
    /// Lets a picker window write its choice back into the page that opened it. The opener names its input
    /// controls (by alias, or one <see cref="ControlId"/> without alias) and passes <see cref="ToString"/> to the
    /// picker as the "ids" query value; the picker rebuilds the helper from that value, registers the script and
    /// assigns the chosen values, which are written into the opener's controls when the picker page loads.
    /// </summary>
    public class RefreshOpenerHelper
    {
        private readonly Dictionary<string, string> m_controls = new Dictionary<string, string>();
        private readonly List<KeyValuePair<string, string>> m_values = new List<KeyValuePair<string, string>>();

        public RefreshOpenerHelper()
        {
        }

        /// <summary>Reads the "alias:clientId,..." list written by <see cref="ToString"/>; an entry without alias is the <see cref="ControlId"/>.</summary>
        public RefreshOpenerHelper(string ids)
        {
            foreach (string entry in (ids ?? "").Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = entry.IndexOf(':');
                m_controls[colon < 0 ? "" : entry.Substring(0, colon)] = entry.Substring(colon + 1);
            }
        }

        /// <summary>The client id of the single control the picker fills (no alias).</summary>
        public string ControlId
        {
            get { string id; return m_controls.TryGetValue("", out id) ? id : null; }
            set { m_controls[""] = value; }
        }

        public void AddControlAlias(string alias, string clientId)
        {
            m_controls[alias] = clientId;
        }

        /// <summary>Writes value into the opener's control of that alias ("" for <see cref="ControlId"/>); unknown aliases are ignored.</summary>
        public void AssignValue(string alias, string value)
        {
            string id;
            if (m_controls.TryGetValue(alias ?? "", out id))
            {
                m_values.Add(new KeyValuePair<string, string>(id, value ?? ""));
            }
        }

        public void RegisterScript(Page page)
        {
            page.ClientScript.RegisterClientScriptBlock(typeof(RefreshOpenerHelper), "refreshOpener",
                "function refreshOpener(id, value) { if (window.opener && !window.opener.closed) { var c = window.opener.document.getElementById(id); if (c) c.value = value; } }", true);
        }

        /// <summary>Adds the control that renders the assignments made until the page renders.</summary>
        public void AddRefreshOpenerControls(Control holder)
        {
            Literal script = new Literal();
            script.PreRender += (sender, e) =>
            {
                if (m_values.Count == 0) return;
                StringBuilder sb = new StringBuilder("<script type=\"text/javascript\">");
                foreach (KeyValuePair<string, string> assignment in m_values)
                {
                    sb.Append("refreshOpener('").Append(HttpUtility.JavaScriptStringEncode(assignment.Key)).Append("','")
                      .Append(HttpUtility.JavaScriptStringEncode(assignment.Value)).Append("');");
                }
                script.Text = sb.Append("</script>").ToString();
            };
            holder.Controls.Add(script);
        }

        public override string ToString()
        {
            List<string> entries = new List<string>();
            foreach (KeyValuePair<string, string> control in m_controls)
            {
                entries.Add(control.Key.Length == 0 ? control.Value : control.Key + ":" + control.Value);
            }
            return string.Join(",", entries.ToArray());
        }
    }
}
