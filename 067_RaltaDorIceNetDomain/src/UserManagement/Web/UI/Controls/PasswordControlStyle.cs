/*
 * Enumerates two styles, DataTable and Details. Since DataTable is the first and zero value, an
 * unset field of this type defaults to it.
 */
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;
using System.Web.UI.WebControls;
using System.Web.UI;
using System.Web;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls
{
    public enum PasswordControlStyle
    {
        DataTable,
        Details
    }
}
