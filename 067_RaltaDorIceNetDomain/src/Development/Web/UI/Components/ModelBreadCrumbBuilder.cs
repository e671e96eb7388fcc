/*
 * Builds breadcrumb trails for the model administration pages, with one Build overload per kind of
 * model element. Each private FillItems overload first fills the trail for the element's parent,
 * then appends a separator and its own item. So an attribute definition yields Administration,
 * package, object type, attribute definition, and an attribute type yields Administration,
 * package, attribute type.
 */
namespace RaltaDor.IceNet.Domain.Development.Web.UI.Components {
	using System;
	using System.Web;
	using System.Web.UI;
	using RaltaDor.IceNet.Core;
	using RaltaDor.IceNet.Core.Model;
	using RaltaDor.IceNet.Sdk;
	using RaltaDor.IceNet.Sdk.Utils;
	using RaltaDor.IceNet.Web;
	using RaltaDor.IceNet.Web.UI;
	using RaltaDor.IceNet.Web.UI.Controls;
	using RaltaDor.IceNet.Web.Utils;

	public class ModelBreadCrumbBuilder {

		#region Private Fields

		private IceNetWebPage _IceNetPage;
		private string _SelfUrl;

		#endregion


		#region Constructors

		public ModelBreadCrumbBuilder(Page pPage) {
			// The cast throws InvalidCastException when the page is not an IceNetWebPage, so the
			// builder works only on such pages.
			_IceNetPage = (IceNetWebPage) pPage;
			// Scheme, host and path of the current request, with the query string dropped; each
			// item appends only its own id parameters, so links do not carry over the current
			// query.
			_SelfUrl = _IceNetPage.Request.Url.GetLeftPart(UriPartial.Path);
		}

		#endregion


		#region Public Methods

		public BreadCrumb Build(IAttrType pAttrType) {
			BreadCrumb breadCrumb = new BreadCrumb();
			this.FillItems(breadCrumb, pAttrType);
			return breadCrumb;
		}

		public BreadCrumb Build(IAttrDef pAttrDef) {
			BreadCrumb breadCrumb = new BreadCrumb();
			this.FillItems(breadCrumb, pAttrDef);
			return breadCrumb;
		}

		public BreadCrumb Build(IObjType pObjType) {
			BreadCrumb breadCrumb = new BreadCrumb();
			this.FillItems(breadCrumb, pObjType);
			return breadCrumb;
		}

		public BreadCrumb Build(IPackage pPackage) {
			BreadCrumb breadCrumb = new BreadCrumb();
			this.FillItems(breadCrumb, pPackage);
			return breadCrumb;
		}

		public BreadCrumb Build() {
			BreadCrumb breadCrumb = new BreadCrumb();
			this.FillItems(breadCrumb);
			return breadCrumb;
		}

		#endregion


		#region Private Helpers

		/// <summary>
		/// Root of every trail: the Administration item links to the bare page URL with no id
		/// parameter.
		/// </summary>
		private void FillItems(BreadCrumb pBreadCrumb) {
			pBreadCrumb.Items.Add(WebTexts.Administration,
				_IceNetPage.ClientScript.GetWebResourceUrl(typeof(ModelBreadCrumbBuilder), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.package.png"),
				_SelfUrl);
		}

		/// <summary>
		/// Attribute types hang directly under their package; no object type level is added.
		/// </summary>
		private void FillItems(BreadCrumb pBreadCrumb, IAttrType pAttrType) {
			this.FillItems(pBreadCrumb, pAttrType.Package);
			pBreadCrumb.Items.AddSeparator();
			pBreadCrumb.Items.Add(pAttrType.DisplayName,
				_IceNetPage.ClientScript.GetWebResourceUrl(typeof(ModelBreadCrumbBuilder), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.attributetype.png"),
				UrlUtils.GetUrlWithParam(_SelfUrl, "atid", pAttrType.Id)
				);

		}

		/// <summary>
		/// The link carries both adid and the owning object type's id as otid, the same otid that
		/// the parent object type item uses.
		/// </summary>
		private void FillItems(BreadCrumb pBreadCrumb, IAttrDef pAttrDef) {
			this.FillItems(pBreadCrumb, pAttrDef.ObjType);
			pBreadCrumb.Items.AddSeparator();
            pBreadCrumb.Items.Add(pAttrDef.DisplayName,
                _IceNetPage.ClientScript.GetWebResourceUrl(typeof(ModelBreadCrumbBuilder), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.attributedefinition.png"),
            UrlUtils.GetUrlWithParam(UrlUtils.GetUrlWithParam(_SelfUrl, "adid", pAttrDef.Id), "otid", pAttrDef.ObjType.Id)
                );

        }

		private void FillItems(BreadCrumb pBreadCrumb, IPackage pPackage) {
			this.FillItems(pBreadCrumb);
			pBreadCrumb.Items.AddSeparator();
            pBreadCrumb.Items.Add(pPackage.DisplayName,
                _IceNetPage.ClientScript.GetWebResourceUrl(typeof(ModelBreadCrumbBuilder), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.package.png"),
                UrlUtils.GetUrlWithParam(_SelfUrl, "pid", pPackage.Id)
            );
		}

		private void FillItems(BreadCrumb pBreadCrumb, IObjType pObjType) {
			this.FillItems(pBreadCrumb, pObjType.Package);
			pBreadCrumb.Items.AddSeparator();
            pBreadCrumb.Items.Add(pObjType.DisplayName,
                _IceNetPage.ClientScript.GetWebResourceUrl(typeof(ModelBreadCrumbBuilder), "RaltaDor.IceNet.Domain.Development.Web.UI.Images.objecttype.png"),
                UrlUtils.GetUrlWithParam(_SelfUrl, "otid", pObjType.Id)
            );
		}


	}

	#endregion

}
