using System.Web.UI;


namespace RaltaDor.IceNet.Web.UI.Controls {
    /// <summary>
    /// A custom web table row that implements System.Web.UI.INamingContainer. 
    /// </summary>
    public class QueryTableRow : System.Web.UI.WebControls.TableRow, INamingContainer {
        
        /// <summary>
        /// Creates a QueryTableRow instance.
        /// </summary>
        public QueryTableRow ()
        {
        }
    }
}
