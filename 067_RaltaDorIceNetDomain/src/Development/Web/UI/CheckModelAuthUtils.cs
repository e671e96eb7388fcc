/*
 * Maps each model administration action to authorization checks on the current control. It first
 * checks the control's required system function, then, for actions on a specific item, the package
 * that item belongs to. The action-level method finds that package through the control's
 * repository from relatedId[0], whose meaning changes with the action. It then calls thin wrappers
 * that pass straight to CheckAuthorization or HasAuthorization on the web control.
 */
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.Development.Web.UI {
    public class CheckModelAuthUtils {

        /// <summary>
        /// pControl must be an IceNetWebControl, or the cast throws InvalidCastException. The read
        /// cases require level 10 and the edit, delete and create cases require level 30, for both
        /// the system function and the package. An action not listed in the switch returns without
        /// any check.
        /// </summary>
        public static void CheckAuth(IModelManagmentControl pControl, ModelAdminActions action, params string[] relatedId) {
            IceNetWebControl control = (IceNetWebControl)pControl;

            switch (action) {
                case ModelAdminActions.ReadMode: CheckAuth(control, pControl.RequiredSysAuth, 10); break;

                //read details
                case ModelAdminActions.AttrDefShowDetails: CheckAuth(control, pControl.RequiredSysAuth, 10);
                    // relatedId[0] is an attribute definition id here, and the package comes from
                    // its object type.
                    CheckAuth(control, AuthorizedItemType.Package, control.Repository.GetObjAttrDefById(relatedId[0]).ObjType.Package.Id, 10); break;
                // Here relatedId[0] is an attribute type id, and the package is read from the
                // attribute type itself rather than from an object type.
                case ModelAdminActions.AttrTypeShowDetails: CheckAuth(control, pControl.RequiredSysAuth, 10);
                    CheckAuth(control, AuthorizedItemType.Package, control.Repository.GetAttrTypeById(relatedId[0]).Package.Id, 10); break;
                case ModelAdminActions.ObjTypeShowDetails: CheckAuth(control, pControl.RequiredSysAuth, 10);
                    CheckAuth(control, AuthorizedItemType.Package, control.Repository.GetObjTypeById(relatedId[0]).Package.Id, 10); break;
                case ModelAdminActions.PackageShowDetails: CheckAuth(control, pControl.RequiredSysAuth, 10);
                    // For package details relatedId[0] is already the package id, so no repository
                    // lookup is needed.
                    CheckAuth(control, AuthorizedItemType.Package, relatedId[0], 10); break;

                //edit, delete & create
                case ModelAdminActions.AttrDefEdit:
                case ModelAdminActions.AttrDefDelete: CheckAuth(control, pControl.RequiredSysAuth, 30);
                    CheckAuth(control, AuthorizedItemType.Package, control.Repository.GetObjAttrDefById(relatedId[0]).ObjType.Package.Id, 30); break;
                case ModelAdminActions.AttrTypeEdit:
                case ModelAdminActions.AttrTypeDelete: CheckAuth(control, pControl.RequiredSysAuth, 30);
                    CheckAuth(control, AuthorizedItemType.Package, control.Repository.GetAttrTypeById(relatedId[0]).Package.Id, 30); break;
                // AttrDefCreate is grouped with the object type actions, so for it relatedId[0] is
                // an object type id whose package is checked, not an attribute definition id.
                case ModelAdminActions.AttrDefCreate:
                case ModelAdminActions.ObjTypeEdit:
                case ModelAdminActions.ObjTypeDelete: CheckAuth(control, pControl.RequiredSysAuth, 30);
                    CheckAuth(control, AuthorizedItemType.Package, control.Repository.GetObjTypeById(relatedId[0]).Package.Id, 30); break;
                // For these four actions relatedId[0] is used directly as a package id, so
                // creating an object or attribute type is checked against the target package.
                case ModelAdminActions.ObjTypeCreate:
                case ModelAdminActions.AttrTypeCreate:
                case ModelAdminActions.PackageEdit:
                case ModelAdminActions.PackageDelete: CheckAuth(control, pControl.RequiredSysAuth, 30);
                    CheckAuth(control, AuthorizedItemType.Package, relatedId[0], 30); break;
                // PackageCreate runs no package check, only the system function at level 30, so
                // relatedId may be empty here.
                case ModelAdminActions.PackageCreate: CheckAuth(control, pControl.RequiredSysAuth, 30); break;
            }
        }
        /// <summary>
        /// Ueberprueft, ob der aktuelle Benutzer die Berechtigung fuer die
        /// gegebene Ressource/Aktivitaet hat. Wenn nicht, wird eine
        /// AccessDeniedException geworfen.
        /// </summary>
        public static void CheckAuth(IceNetWebControl pControl, AuthorizedItemType itemType, string itemId, int authLevelReqd) {
            pControl.CheckAuthorization(itemType, itemId, authLevelReqd);
        }

        /// <summary>
        /// Ueberprueft, ob der aktuelle Benutzer die Berechtigung fuer die
        /// gegebene Ressource/Aktivitaet hat. Wenn nicht, wird eine
        /// AccessDeniedException geworfen.
        /// </summary>
        public static void CheckAuth(IceNetWebControl pControl, string functionName, int authLevelReqd) {
            pControl.CheckAuthorization(functionName, authLevelReqd);
        }

        /// <summary>
        /// Non-throwing counterpart of the item check: it returns the control's HasAuthorization
        /// answer for the item at the given level.
        /// </summary>
        public static bool HasAuth(IceNetWebControl pControl, AuthorizedItemType itemType, string itemId, int authLevelReqd) {
            return pControl.HasAuthorization(itemType, itemId, authLevelReqd);
        }
        /// <summary>
        /// Ueberprueft, ob der aktuelle Benutzer die Berechtigung fuer die
        /// gegebene Ressource/Aktivitaet hat.
        /// </summary>
        public static bool HasAuth(IceNetWebControl pControl, string functionName, int authLevelReqd) {
            return pControl.HasAuthorization(functionName, authLevelReqd);
        }
    }
}
