/*
 * Routes the model administration page to one child page control, chosen from the request's "mode"
 * value. Create, delete and select modes build the matching editor for a package, attribute
 * definition, object type or attribute type. Most of them pass on RequiredSysAuth, look up the
 * target entity by an id taken from the request, and set a back URL made from the current request
 * with "mode" emptied. When the mode is empty or not recognised, the presence of adid, otid, atid
 * and pid, checked in that order, picks a detail page, and the object type list is the fallback.
 * The filter setters reset ChildControlsCreated so the chosen child is rebuilt with the new
 * settings.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.Utils;
using System.Web.UI;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
    public class ModelAdminPageControl : ModelManagmentControl
    {
        public string BackUrl
        {
            get { return m_sBackUrl; }
            // Only the object type list fallback reads this value. Setting it does not force a
            // rebuild of the child controls.
            set { m_sBackUrl = value; }
        }
        public IObjType[] AllowedSuperTypes
        {
            get { return m_AllowedSuperType; }
            set
            {
                // Marking the children as not created makes the next EnsureChildControls build the
                // child again with this value.
                ChildControlsCreated = false;
                m_AllowedSuperType = value;
            }
        }

        public string[] VisiblePackegesNames
        {
            get { return m_arrVisiblePackagesNames; }
            set
            {
                ChildControlsCreated = false;
                m_arrVisiblePackagesNames = value;
            }
        }


        public string[] ExcludedPackages
        {
            get { return m_arrExcludedPackages; }
            set
            {
                ChildControlsCreated = false;
                m_arrExcludedPackages = value;
            }
        }



        protected override void CreateChildControls()
        {
            // The read-mode authorization check runs before any request value is read or any child
            // is created.
            CheckAuth(ModelAdminActions.ReadMode);

            // The HttpRequest indexer looks in the query string, form, cookies and server
            // variables. A missing or unknown mode falls to the default branch.
            string sMode = Page.Request["mode"];
            switch (sMode)
            {
                case "selectat":
                    SelectAttrTypePage selectATC = new SelectAttrTypePage();
                    selectATC.VisiblePackegesNames = this.VisiblePackegesNames;
                    Controls.Add(selectATC);
                    break;
                case "deletep":
                    PackageDeletePageControl pdpc = new PackageDeletePageControl();
                    pdpc.RequiredSysAuth = this.RequiredSysAuth;
                    pdpc.Package = Repository.GetPackageById(Page.Request["pid"]);
                    // The back link is the current request with "mode" given an empty value. An
                    // empty mode lands in the default branch, so a link that still carries pid
                    // leads to the package's detail page.
                    pdpc.BackUrl = UrlUtils.GetUrlWithParam(Page.Request, "mode", "");
                    Controls.Add(pdpc);
                    break;
                case "deletead":
                    AttrDefDeletePagaControl adpc = new AttrDefDeletePagaControl();
                    adpc.RequiredSysAuth = this.RequiredSysAuth;
                    // Unlike the createot branch below, this lookup is not guarded. Whatever
                    // GetObjAttrDefById does with a missing or unknown adid passes through
                    // unchanged.
                    adpc.AttrDef = Repository.GetObjAttrDefById(Page.Request["adid"]);
                    adpc.BackUrl = UrlUtils.GetUrlWithParam(Page.Request, "mode", "");
                    Controls.Add(adpc);
                    break;
                case "deleteot":
                    ObjTypeDeletePageControl otdpc = new ObjTypeDeletePageControl();
                    otdpc.RequiredSysAuth = this.RequiredSysAuth;
                    otdpc.ObjType = Repository.GetObjTypeById(Page.Request["otid"]);
                    otdpc.BackUrl = UrlUtils.GetUrlWithParam(Page.Request, "mode", "");
                    Controls.Add(otdpc);
                    break;
                case "deleteat":
                    AttrTypeDeletePageControl atdpc = new AttrTypeDeletePageControl();
                    atdpc.RequiredSysAuth = this.RequiredSysAuth;
                    atdpc.AttrType = Repository.GetAttrTypeById(Page.Request["atid"]);
                    atdpc.BackUrl = UrlUtils.GetUrlWithParam(Page.Request, "mode", "");
                    Controls.Add(atdpc);
                    break;
                case "createot":
                    ObjTypeCreatePageControl cpc = new ObjTypeCreatePageControl();
                    cpc.RequiredSysAuth = this.RequiredSysAuth;
                    cpc.AllowedSuperTypes = AllowedSuperTypes;
                    IObjType superObjType;
                    // The super type and the package are both optional here. Each is preselected
                    // only when its id is present and the Try lookup succeeds, and it is otherwise
                    // left unset.
                    if (!string.IsNullOrEmpty(Page.Request["otid"]) &&
                        Repository.TryGetObjTypeById(Page.Request["otid"], out superObjType))
                    {
                        cpc.SuperObjType = superObjType;
                    }
                    IPackage superPackage;
                    if (!string.IsNullOrEmpty(Page.Request["pid"]) &&
                        Repository.TryGetPackageById(Page.Request["pid"], out superPackage))
                    {
                        cpc.SelectedPackage = superPackage;
                    }
                    cpc.BackUrl = UrlUtils.GetUrlWithParam(Page.Request, "mode", "");
                    cpc.VisiblePackegesNames = VisiblePackegesNames;
                    Controls.Add(cpc);
                    break;
                case "createad":
                    AttrDefCreatePageControl adcpc = new AttrDefCreatePageControl();
                    adcpc.RequiredSysAuth = this.RequiredSysAuth;
                    adcpc.BackUrl = UrlUtils.GetUrlWithParam(Page.Request, "mode", "");
                    adcpc.ObjType = Repository.GetObjTypeById(Page.Request["otid"]);
                    Controls.Add(adcpc);
                    break;
                case "createat":
                    AttrTypeCreatePageControl atcpc = new AttrTypeCreatePageControl();
                    atcpc.RequiredSysAuth = this.RequiredSysAuth;
                    atcpc.Package = Repository.GetPackageById(Page.Request["pid"]);
                    atcpc.BackUrl = UrlUtils.GetUrlWithParam(Page.Request, "mode", "");
                    Controls.Add(atcpc);
                    break;
                case "createp":
                    PackageCreatePageControl pcpc = new PackageCreatePageControl();
                    pcpc.RequiredSysAuth = this.RequiredSysAuth;
                    pcpc.BackUrl = UrlUtils.GetUrlWithParam(Page.Request, "mode", "");
                    Controls.Add(pcpc);
                    break;
                default:
                    // The order of these checks decides which page wins when several ids are
                    // present. For example, ?otid=3&pid=7 shows the object type page, because otid
                    // is checked before pid, and adid is checked before all of them.
                    if (!string.IsNullOrEmpty(Page.Request["adid"]))
                    {
                        AttrDefPageControl adp = new AttrDefPageControl();
                        adp.RequiredSysAuth = this.RequiredSysAuth;
                        adp.AttrDef = Repository.GetObjAttrDefById(Page.Request["adid"]);
                        // Each detail page's back link drops only its own id. Returning from an
                        // attribute definition that still carries otid therefore opens that object
                        // type's page.
                        adp.BackUrl = UrlUtils.GetUrlWithParam(Page.Request, "adid", "");
                        Controls.Add(adp);
                    }
                    else if (!string.IsNullOrEmpty(Page.Request["otid"]))
                    {
                        ObjTypePageControl otp = new ObjTypePageControl();
                        otp.RequiredSysAuth = this.RequiredSysAuth;
                        otp.ObjType = Repository.GetObjTypeById(Page.Request["otid"]);
                        Controls.Add(otp);
                    }
                    else if (!string.IsNullOrEmpty(Page.Request["atid"]))
                    {
                        AttrTypePageControl atp = new AttrTypePageControl();
                        atp.RequiredSysAuth = this.RequiredSysAuth;
                        atp.AttrType = Repository.GetAttrTypeById(Page.Request["atid"]);
                        atp.BackUrl = UrlUtils.GetUrlWithParam(Page.Request, "atid", "");
                        Controls.Add(atp);
                    }
                    else if (!string.IsNullOrEmpty(Page.Request["pid"]))
                    {
                        PackagePageControl pp = new PackagePageControl();
                        pp.RequiredSysAuth = this.RequiredSysAuth;
                        pp.Package = Repository.GetPackageById(Page.Request["pid"]);
                        pp.BackUrl = UrlUtils.GetUrlWithParam(Page.Request, "pid", "");
                        Controls.Add(pp);
                    }
                    else
                    {
                        // With no mode and no id, the object type list receives every filter
                        // setting and the page's own BackUrl.
                        ObjTypesAdminPageControl ota = new ObjTypesAdminPageControl();
                        ota.RequiredSysAuth = this.RequiredSysAuth;
                        ota.VisiblePackegesNames = this.VisiblePackegesNames;
                        ota.AllowedSuperTypes = this.AllowedSuperTypes;
                        ota.ExcludedPackages = this.ExcludedPackages;
                        ota.BackUrl = m_sBackUrl;
                        Controls.Add(ota);
                    }
                    break;
            }
        }

        /// <summary>
        /// This is the backing field for BackUrl and is read directly by the fallback branch.
        /// </summary>
        private string m_sBackUrl;
        private IObjType[] m_AllowedSuperType;
        private string[] m_arrVisiblePackagesNames;
        private string[] m_arrExcludedPackages;
    }
}
