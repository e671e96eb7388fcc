/*
 * Defines the authorization contract for model-management controls. HasAuth answers with a bool
 * and CheckAuth returns nothing; both take a ModelAdminActions value. A settable RequiredSysAuth
 * string and a CustomCheckAuth event complete it. The action enum pairs ShowDetails, Create, Edit
 * and Delete with attribute definitions, object types, attribute types and packages, plus
 * ReadMode.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Development.Web.UI
{
    public interface IModelManagmentControl
    {
        /// <summary>
        /// relatedId is a params array, so callers may pass zero, one or several ids.
        /// </summary>
        void CheckAuth(ModelAdminActions action, params string[] relatedId);
        bool HasAuth(ModelAdminActions action, params string[] relatedId);
        string RequiredSysAuth { get; set; }
        event CheckModelAuthEventHandler CustomCheckAuth;
    }

    public delegate void CheckModelAuthEventHandler(object sender, CheckModelAuthEventArgs e);

    public enum ModelAdminActions
    {
        ReadMode,
        AttrDefShowDetails,
        AttrDefCreate,
        AttrDefEdit,
        AttrDefDelete,
        ObjTypeShowDetails,
        ObjTypeCreate,
        ObjTypeEdit,
        ObjTypeDelete,
        AttrTypeShowDetails,
        AttrTypeCreate,
        AttrTypeEdit,
        AttrTypeDelete,
        PackageShowDetails,
        PackageCreate,
        PackageEdit,
        PackageDelete
    }
}
