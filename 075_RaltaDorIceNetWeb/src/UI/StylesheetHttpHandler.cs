/*
 * Serves a generated stylesheet. An embedded CSS template is chosen by the jq parameter: the
 * jQuery UI template when jq is set, otherwise the application's own template. Its WebResource
 * tokens are turned into resource URLs, and then its color and font placeholders are filled from
 * the c parameter and the web config. The finished text is kept in the application cache for
 * twelve hours under a key per kind and color, and the response is marked privately cacheable for
 * ten days.
 */
using System;
using System.Web;
using RaltaDor.IceNet.Sdk.Utils;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Text;
using RaltaDor.IceNet.Sdk.Implementation;
using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace RaltaDor.IceNet.Web.UI {
    public class StylesheetHttpHandler : IceNetHttpHandler {
		/// <summary>
		/// Matches tokens such as &lt;%= WebResource("x.gif") %&gt; and captures the quoted name
		/// lazily, so two tokens on one line stay separate.
		/// </summary>
		private static readonly Regex WebResourceRegex=new Regex(
			@"\<%\s*=\s*WebResource\(""(?<resourceName>.+?)""\)\s*%\>", RegexOptions.Compiled | RegexOptions.ExplicitCapture);

		/// <summary>
		/// The instance keeps no per-request state, only the static regex, so one handler can serve
		/// many requests.
		/// </summary>
		public override bool IsReusable {
			get {
				return true;
			}
		}

        public override void ProcessRequest(HttpContext context) {
			// Caching
			context.Response.Cache.SetCacheability(HttpCacheability.Private);
            context.Response.Cache.SetExpires(DateTime.UtcNow.AddDays(10));
            
            // Parameter c MUST be given
			string color=context.Request["c"];
			// An empty or missing color fails before the cache is checked, so ApplyPlaceholders
			// never sees an empty color from here.
			if (string.IsNullOrEmpty(color)) throw new ApplicationException("Parameter [c] must not be empty.");

			// Cache key per stylesheet kind and color
			string cacheKey="ice_css_" + color;
			// Any non-empty jq value switches both the cache key and the template, so the two
			// kinds never share a cached entry.
			if (!string.IsNullOrEmpty(context.Request["jq"])) {
				cacheKey="jquery_css_" + color;
			}

			// Check if we have a valid cached output
			String output=(String)context.Cache[cacheKey];

			// Render now...
			if (output==null) {
				StringBuilder css=new StringBuilder();

				// Render jquery css stuff?
				if (!string.IsNullOrEmpty(context.Request["jq"])) {
					css.Append(this.RenderJQueryCss());
				} else {
					css.Append(this.RenderIceCss());
				}

				// Only accept HTML color codes or rgb() values
				if (!Regex.IsMatch(color,@"^\#[0-9a-fA-F]{6}$") 
					&& !Regex.IsMatch(color,@"^rgb\([0-9]{1,3},[0-9]{1,3},[0-9]{1,3}\)$")) {
					// An invalid color throws before anything is cached. Accepted forms are
					// #1a2b3c or rgb(10,20,30) with no spaces.
					throw new ApplicationException("Invalid color code for parameter [c].");
				}

				// Apply colors
				ApplyPlaceholders(css,color);

				// Fetch content
				output=css.ToString();

				// Put to cache
				context.Cache.Insert(cacheKey,output,null,DateTime.UtcNow+TimeSpan.FromHours(12),System.Web.Caching.Cache.NoSlidingExpiration);
			}

            context.Response.ContentType="text/css";
			context.Response.Write(output);
		}

		/// <summary>
		/// ThemeColor is only used when no color is passed. With a ThemeFontSize of 9, the sizes
		/// become fontsize 9pt, title 12pt, subtitle 11pt, smalltitle 10pt and small 8.5pt.
		/// </summary>
		private void ApplyPlaceholders(StringBuilder css,string color) {
			string localColor=WebConfig.Settings.UserInterface.Style.ThemeColor;
			if (!string.IsNullOrEmpty(color)) localColor=color;

			string localFont=WebConfig.Settings.UserInterface.Style.ThemeFont;
			double localFontSize=WebConfig.Settings.UserInterface.Style.ThemeFontSize;

			css.Replace("[maincolor1]",localColor);
			css.Replace("[font]",localFont);
			// The invariant culture keeps the decimal point, so 8.5 is never written as 8,5.
			css.Replace("[fontsize]",(localFontSize+0d).ToString(CultureInfo.InvariantCulture) + "pt");
			css.Replace("[fontsize_title]",(localFontSize+3d).ToString(CultureInfo.InvariantCulture) + "pt");
			css.Replace("[fontsize_subtitle]",(localFontSize+2d).ToString(CultureInfo.InvariantCulture) + "pt");
			css.Replace("[fontsize_smalltitle]",(localFontSize+1d).ToString(CultureInfo.InvariantCulture) + "pt");
			css.Replace("[fontsize_small]",(localFontSize-0.5).ToString(CultureInfo.InvariantCulture) + "pt");
		}

		private string RenderJQueryCss() {
			string content=ReflectionUtils.GetTextResource(typeof(StylesheetHttpHandler).Assembly,"RaltaDor.IceNet.Web.UI.Styles.jquery-ui-1.12.1.placeholders.css");
			content=RenderDesignTimeCss2(content);
			return content;
		}		

		private string RenderIceCss() {
			string content=ReflectionUtils.GetTextResource(typeof(StylesheetHttpHandler).Assembly,"RaltaDor.IceNet.Web.UI.Styles.ice.placeholders.css");
			content=RenderDesignTimeCss2(content);
			return content;
		}		

        /// <summary>
        /// Creates a throwaway Page only to reach ClientScript.GetWebResourceUrl, which resolves
        /// each captured name against this assembly.
        /// </summary>
        public string RenderDesignTimeCss2(string content) {
			Page page=new Page();
		
            content=WebResourceRegex.Replace(content,delegate(Match m){
				return page.ClientScript.GetWebResourceUrl(typeof(StylesheetHttpHandler),m.Groups["resourceName"].Value);
			});

            return content;
        }
	}
}
