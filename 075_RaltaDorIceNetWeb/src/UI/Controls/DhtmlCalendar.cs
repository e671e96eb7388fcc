/*
 * Attaches a popup date and time picker to the control named by TargetControlId. It shows a
 * calendar icon, and client script fills the target input when a date is picked. Without an
 * ASP.NET AJAX ScriptManager, Load registers the stylesheet, the calendar scripts and a language
 * script, plus a Calendar.setup startup call. With a ScriptManager, the control registers itself
 * as an IScriptControl in PreRender and Render, supplying script references and a descriptor, and
 * Load injects only the stylesheet. The field sm is set in Load and read in OnPreRender and
 * Render, so the AJAX path depends on Load having run. The date format comes from the current
 * culture's 'G' pattern, translated into the calendar's % tokens.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Drawing;
using System.Web.UI.WebControls;
using System.Drawing.Design;
using System.Reflection;
using System.Globalization;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    [ToolboxBitmap(typeof(System.Web.UI.WebControls.Calendar))]
    public class DhtmlCalendar : Control, IScriptControl
    {
        /// <summary>
        /// Resolved with FindControl, so the ID must be reachable from this control's naming
        /// container.
        /// </summary>
        private string fTargetControlId = null;
        private System.Web.UI.WebControls.Image imgControl;
        /// <summary>
        /// Stays null when no ScriptManager exists or TargetControlId is missing, and OnPreRender
        /// and Render then skip all ScriptManager work.
        /// </summary>
        private ScriptManager sm;
        private bool fTimeEnabled = true;

        public DhtmlCalendar() : base()
        {
            this.Load += new EventHandler(DhtmlCalendar_Load);
        }

        void DhtmlCalendar_Load(object sender, EventArgs e)
        {
            // Creates imgControl now, because its ClientID is needed by the setup script below.
            EnsureChildControls();
            if (string.IsNullOrEmpty(this.TargetControlId))
            {
                // The page shows a visible message instead of the picker, and because sm is still
                // null, no script is registered.
                this.Controls.Add(new LiteralControl("TargetControlId is missing"));
                return;
            }
            sm = ScriptManager.GetCurrent(Page);
            if (sm == null)
            {
                RegisterJavaScripts();
                // The {0}..{3} placeholders are filled with Replace rather than string.Format,
                // because the braces of the JavaScript object literal would make Format throw.
                string CalendarInitialization = "<script type=\"text/javascript\">\n" +
                    "Calendar.setup({\n" +
                    "  firstDay: 0, \n" +
                    "  inputField : \"{0}\",\n" +
                    "  ifFormat : \"{1}\",\n" +
                    "  button : \"{2}\",\n" +
                    "  align : \"Tl\",\n" +
                    "  showsTime : {3}\n" +
                    "});\n" +
                    "</script>";
                // If no control with that ID is found, c is null and reading ClientID throws.
                Control c = FindControl(fTargetControlId);
                CalendarInitialization = CalendarInitialization.Replace("{0}", c.ClientID);
                CalendarInitialization = CalendarInitialization.Replace("{1}", GetTimeFormat());
                CalendarInitialization = CalendarInitialization.Replace("{2}", imgControl.ClientID);
                CalendarInitialization = CalendarInitialization.Replace("{3}", TimeEnabled ? "true" : "false");
                // The key includes the target ID, so calendars on different targets each get their
                // own setup, and a repeated target registers only once.
                Page.ClientScript.RegisterStartupScript(typeof(DhtmlCalendar), "dhtmlCalendar" + fTargetControlId, CalendarInitialization, false);
                return;
            }
            // On the AJAX path the stylesheet is added in the browser through createCSSRef under
            // the id 'dhtmlcal'; the scripts come from GetScriptReferences.
            ScriptManager.RegisterStartupScript(this, typeof(Page), "calendercss", @"RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendarUtils.createCSSRef('" + GetWebResourceUrl("RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendarFiles.jscalendar_1_0.calendar-blue2.css") + @"','dhtmlcal');", true);
        }

        /// <summary>
        /// For a pattern such as "M/d/yyyy h:mm:ss tt", the translation below yields "%m/%e/%Y
        /// %l:%M:%S %p".
        /// </summary>
        private string GetTimeFormat()
        {
            //get the currentculture's datetimeformat definition, and set it as default format for the calendar control
            return GetTimeFormat(CultureInfo.CurrentCulture.DateTimeFormat.GetAllDateTimePatterns('G')[0]);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // ScriptManager requires RegisterScriptControl during PreRender before
            // RegisterScriptDescriptors is called in Render.
            if (!DesignMode && sm != null)
            {
                sm.RegisterScriptControl<DhtmlCalendar>(this);
            }
            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (sm != null && !DesignMode)
            {
                sm.RegisterScriptDescriptors(this);
            }
            base.Render(writer);
        }

        protected string GetWebResourceUrl(string resourceName)
        {
            // Every resource name is resolved against IceNetWebControl's assembly.
            return Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), resourceName);
        }

        public string TargetControlId
        {
            get { return fTargetControlId; }
            set { fTargetControlId = value; }
        }

        public bool TimeEnabled
        {
            get { return fTimeEnabled; }
            set { fTimeEnabled = value; }
        }

        protected override void CreateChildControls()
        {
            // A new GUID is used each time child controls are built, so the icon's ClientID
            // changes between requests; the scripts always read it from imgControl.ClientID.
            string uniqueID = Guid.NewGuid().ToString();
            imgControl = new System.Web.UI.WebControls.Image();
            imgControl.ImageUrl = GetWebResourceUrl("RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendarFiles.jscalendar_1_0.Calendar.gif");
            imgControl.ID = uniqueID;
            this.Controls.Add(imgControl);
        }

        private void RegisterJavaScripts()
        {
            // Each block is guarded by a key scoped to this type, so several calendars on one page
            // emit the stylesheet, the scripts and the language file only once.
            if (!Page.ClientScript.IsClientScriptBlockRegistered(this.GetType(), "DhtmlCalendar_Style"))
            {
                string styleFile = GetWebResourceUrl("RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendarFiles.jscalendar_1_0.calendar-blue2.css");
                Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "DhtmlCalendar_Style", "\n<style type=\"text/css\">@import url(" + styleFile + ");</style>");
            }
            if (!Page.ClientScript.IsClientScriptBlockRegistered(this.GetType(), "DhtmlCalendar_JavaScriptFiles"))
            {
                string jsFile1 = GetWebResourceUrl("RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendarFiles.jscalendar_1_0.calendar.js");
                string jsFile2 = GetWebResourceUrl("RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendarFiles.jscalendar_1_0.calendar-setup.js");
                Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "DhtmlCalendar_JavaScriptFiles", "\n<script type=\"text/javascript\" src=\"" + jsFile1 + "\"></script>\n" +
                    "<script type=\"text/javascript\" src=\"" + jsFile2 + "\"></script>");
            }
            if (!Page.ClientScript.IsClientScriptBlockRegistered(this.GetType(), "DhtmlCalendar_Language"))
            {
                string file = GetLanguageFile();
                string url = GetWebResourceUrl(file);
                Page.ClientScript.RegisterClientScriptBlock(this.GetType(), "DhtmlCalendar_Language", "\n<script type=\"text/javascript\" src=\"" + GetWebResourceUrl(file) + "\"></script>");
            }
        }

        /// <summary>
        /// For example, under a de-DE culture this looks for "...lang.calendar-de.js" among the
        /// embedded resources and falls back to the "en" file, whose presence is not checked.
        /// </summary>
        private string GetLanguageFile()
        {
            //read all manifest resource names of the assembly containing this control - usually this is RaltaDor.IceNet.Web.dll
            List<string> lstManifestResourceNames = new List<string>(Assembly.GetAssembly(this.GetType()).GetManifestResourceNames());
            string sLangFileTemplate = "RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendarFiles.jscalendar_1_0.lang.calendar-{0}.js";
            //the first try where to look for a language file is the current culture
            string sLangFile = string.Format(sLangFileTemplate, CultureInfo.CurrentCulture.TwoLetterISOLanguageName);
            if (!lstManifestResourceNames.Contains(sLangFile))
            {
                //if the javascript does not supports this culture use English as default
                sLangFile = string.Format(sLangFileTemplate, "en");
            }
            return sLangFile;
        }

        private static string GetTimeFormat(string javaFormat)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();

            dict["dddd"] = "%A";
            dict["ddd"] = "%a";
            dict["dd"] = "%d";
            dict["d"] = "%e";
            dict["MMMM"] = "%B";
            dict["MMM"] = "%b";
            dict["MM"] = "%m";
            dict["M"] = "%m";
            dict["yyyy"] = "%Y";
            dict["yy"] = "%y";
            dict["y"] = "%y";
            dict["hh"] = "%I";
            dict["h"] = "%l";
            dict["HH"] = "%H";
            dict["H"] = "%k";
            dict["mm"] = "%M";
            dict["m"] = "%M";
            dict["ss"] = "%S";
            dict["s"] = "%S";
            dict["tt"] = "%p";
            dict["t"] = "%p";
            List<string> lstToRemove = new List<string>();
            lstToRemove.AddRange(new string[] { "gg", "fffffff", "ffffff", "fffff", "ffff", "fff", "ff", "f", "zzz", "zz", "z" });

            string result = javaFormat;

            // Longer tokens were added before shorter ones of the same letter, and the code relies
            // on that order so "yyyy" becomes "%Y" before "y" is tried.
            foreach (string s in dict.Keys)
            {
                int pos = result.IndexOf(s);
                if (pos > -1)
                {
                    //To bypass items like "%I" - which are already translated.
                    //Example: "ddd, MMMM d, y" -> "%a, %B %e, %yy". 
                    //When I want to translate "yyyy" then I get "%Y" - then I would translate the "y" into "%y" -> error.
                    bool replace = true;
                    // At position 0 there is no preceding character, so the token is always
                    // translated there.
                    if (pos > 0)
                    {
                        // Only the first occurrence is checked for a leading %. Replace then
                        // rewrites every occurrence, e.g. "H" found inside "%H" is skipped
                        // entirely.
                        if (result.Substring(pos - 1, 1) == "%")
                        {
                            replace = false;
                        }
                    }
                    if (replace)
                    {
                        result = result.Replace(s, dict[s]);
                    }
                }
            }
            //remove items which should be removed.
            foreach (string s in lstToRemove)
            {
                result = result.Replace(s, "");
            }
            return result;
        }

        IEnumerable<ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {
            // The client component is bound to the icon element and gets inputField, ifFormat and
            // showsTime; unlike the non-AJAX setup script, it receives no button, align or
            // firstDay values.
            ScriptControlDescriptor desc = new ScriptControlDescriptor("RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendar", this.imgControl.ClientID);
            Control c = FindControl(this.TargetControlId);
            desc.AddProperty("inputField", c.ClientID);
            desc.AddProperty("ifFormat", GetTimeFormat());
            desc.AddProperty("showsTime", this.TimeEnabled);
            return new System.Web.UI.ScriptDescriptor[] { desc };
        }

        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            // The list holds the control's own client script, then the calendar core, the setup
            // script and the culture's language file; the stylesheet is not here but is injected
            // by the startup script from Load.
            List<ScriptReference> lstReferences = new List<ScriptReference>();

            ScriptReference pdcal = new ScriptReference();
            pdcal.Assembly = typeof(DhtmlCalendar).Assembly.FullName;
            pdcal.Name = "RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendar_script.js";
            lstReferences.Add(pdcal);

            ScriptReference cal = new ScriptReference();
            cal.Assembly = typeof(DhtmlCalendar).Assembly.FullName;
            cal.Name = "RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendarFiles.jscalendar_1_0.calendar.js";
            lstReferences.Add(cal);

            ScriptReference sr = new ScriptReference();
            sr.Assembly = typeof(DhtmlCalendar).Assembly.FullName;
            sr.Name = "RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendarFiles.jscalendar_1_0.calendar-setup.js";
            lstReferences.Add(sr);

            ScriptReference lang = new ScriptReference();
            lang.Assembly = typeof(DhtmlCalendar).Assembly.FullName;
            lang.Name = GetLanguageFile();
            lstReferences.Add(lang);
            return lstReferences;
        }
    }
}
