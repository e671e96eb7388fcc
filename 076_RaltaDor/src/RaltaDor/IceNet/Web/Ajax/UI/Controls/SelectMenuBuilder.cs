using System;
using System.Text;
using System.IO;
using System.Web;
using System.Web.UI;
using RaltaDor.IceNet.Web.UI;
using System.Web.Script.Serialization;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
    /// <summary>
    /// Container for Select Menu parameters. Parameters of show menu functions will be parsed to this class.
    /// </summary>
    public class BuildSelectActionParameters
    {
        /// <summary>
        /// ID of panel in which the menu should be build.
        /// </summary>
        public string SelectPanelId;

        /// <summary>
        /// Client ids of the controls that receive an item's values. They are passed to assignValue
        /// in this order.
        /// </summary>
        public string[] AssociatedControlClientIds;

        /// <summary>
        /// Name of the implementing object of SelectMenuBuilder.
        /// </summary>
        public string SelectMenuManagerIdentifier;

        /// <summary>
        /// Additional parameters, passed to SelectMenuBuilder within BuildSelectEventArgs.
        /// </summary>
        public IceNetAjaxAttributesCollection UserParams = null;
    }

    /// <summary>
    /// Class to build menus behind select buttons.
    /// </summary>
    public abstract class SelectMenuBuilder : IceNetAjaxResponseBuilder
    {
        /// <summary>
        /// Must be overwritten in order to build the menu content.
        /// </summary>
        /// <param name="pBuildSelectEventArgs">Container with SelectMenu and additional parameters</param>
        public abstract void BuildSelectMenu(BuildSelectEventArgs pBuildSelectEventArgs);

        /// <summary>
        /// Generates an string containing javascript code to build the select menu.
        /// </summary>
        /// <param name="pActionParameters">Parameters to be passed to the SelectMenu instance, including the client id of the panel.</param>
        /// <returns>string containing javascript code.</returns>
        internal static string BuildSelectActionExecutor(BuildSelectActionParameters pActionParameters)
        {
            // The parameters are serialized to JSON and then encoded again, because they sit
            // inside a single-quoted JavaScript string. The client is expected to send the JSON
            // back to BuildSelect.
            StringBuilder ret = new StringBuilder("showSelectMenu(event,'");
            ret.Append(HttpUtility.JavaScriptStringEncode(pActionParameters.SelectPanelId));
            ret.Append("','");
            JavaScriptSerializer jsserializer = new JavaScriptSerializer();
            ret.Append(HttpUtility.JavaScriptStringEncode(jsserializer.Serialize(pActionParameters)));
            ret.Append("'); return false;");
            return ret.ToString();
        }

        /// <summary>
        /// Generates html for the menu to be shown. Called by IceNetAjaxManager upon server request.
        /// </summary>
        /// <param name="param">Parameters as serialized BuildSelectActionParameters object.</param>
        /// <returns>html code for the menu to be generated in the client-side panel.</returns>
        public static string BuildSelect(string param)
        {
            try
            {
                // Any exception, including one from a null or malformed param or an unknown
                // identifier, is returned as an error div instead of being thrown to the caller.
                var lParams = new JavaScriptSerializer().Deserialize<BuildSelectActionParameters>(param);
                return GetResponsBuilder<SelectMenuBuilder>(lParams.SelectMenuManagerIdentifier).BuildSelectInternal(lParams);
            }
            catch (Exception ex)
            {
                // The exception message is HTML-encoded because it is placed into markup.
                return "<div class=\"ice_popup\" style=\"position:absolute; left:auto; top:auto;width:100px;\">" + HttpUtility.HtmlEncode(ex.Message) + "</div>";
            }
        }

        /// <summary>
        /// intern.
        /// </summary>
        /// <param name="pSelectActionParameters">Parameter with id of the div to be build and array of ids for settings in client side code.</param>
        /// <returns></returns>
        internal string BuildSelectInternal(BuildSelectActionParameters pSelectActionParameters)
        {
            StringBuilder retBuilder = new StringBuilder(); // Ausgabepuffer

            using (MemoryStream resource = new MemoryStream())
            {
                using (TextWriter output = new StreamWriter(resource))
                {
                    SelectMenu sm = null;
                    using (HtmlTextWriter writer = new HtmlTextWriter(output))
                    {
                        sm = new SelectMenu(writer, pSelectActionParameters);
                        BuildSelectEventArgs sArgs = new BuildSelectEventArgs(sm, pSelectActionParameters.UserParams);
                        this.BuildSelectMenu(sArgs);
                        // Both writers must be flushed before the stream is rewound and read.
                        // Otherwise buffered output would be missing from the result.
                        writer.Flush(); // Auf Puffer schreiben.
                    }
                    output.Flush(); // Auf Ausgabegerät "schreiben".
                    resource.Position = 0; // Zurück auf Anfang.
                    using (TextReader reader = new StreamReader(resource))
                    {
                        retBuilder.Append("<div class=\"ice_popup\" style=\"position:absolute; left:0px; top:0px; ");
                        // An empty Unit formats as an empty string. The height is therefore left
                        // out when DivHeight was never set, while the width falls back to
                        // DefaultDivWidth.
                        string sHeight = sm.DivHeight.ToString();
                        string sWidth = sm.DivWidth.ToString();
                        if (!String.IsNullOrEmpty(sHeight))
                        {
                            retBuilder.Append("height:");
                            retBuilder.Append(sHeight);
                            retBuilder.Append("; ");
                        }
                        if (String.IsNullOrEmpty(sWidth))
                        {
                            sWidth = sm.DefaultDivWidth.ToString();
                        }
                        retBuilder.Append("width:");
                        retBuilder.Append(sWidth);
                        retBuilder.Append(";");
                        retBuilder.Append("\">");
                        retBuilder.Append(reader.ReadToEnd());
                        retBuilder.Append("</div>");
                    } // Zerstöre Objekte
                } // Zerstöre Objekte
            } // Zerstöre Objekte
            return retBuilder.ToString();
        }
    }
}
