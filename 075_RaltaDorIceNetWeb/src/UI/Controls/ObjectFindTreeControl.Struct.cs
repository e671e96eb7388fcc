/*
 * Holds a folder's id and display text as a value pair, with Empty giving a pair whose fields are
 * both null.
 */
using RaltaDor.IceNet.Core;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public struct FolderDescription
    {
        public string Id;
        public string Text;

        public FolderDescription(string id, string text)
        {
            this.Id = id;
            this.Text = text;
        }

        /// <summary>
        /// Each read returns a new value with both fields null, not a shared instance.
        /// </summary>
        public static FolderDescription Empty
        {
            get { return new FolderDescription(null, null); }
        }
    }
}
