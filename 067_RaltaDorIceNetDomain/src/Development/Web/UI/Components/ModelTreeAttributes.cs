/*
 * Enumerates nine keys: a link URL and target, and images for packages, object, relation and
 * attribute types, sub and super entries, and attribute definitions.
 */
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Components
{
    public enum ModelTreeAttributes
    {
        LinkUrl,
        LinkTarget,
        ImgPackage,
        ImgObjType,
        ImgRelType,
        ImgSub,
        ImgSuper,
        ImgAttrType,
        ImgAttrDef
    }
}
