/*
 * Renders an object's lifecycle graph and lets the user promote the object by clicking a state. In
 * edit mode CreateChildControls emits an image plus an image map whose links point back to the
 * current page with an lcsid parameter. On the next request onInit sees that parameter and raises
 * Promote with the chosen state and the URL stripped of lcsid, leaving the state change itself to
 * the event handler. The image is served by a separate handler that is given the object id.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Domain.AuditTrail;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.Web.UI.Controls {
    /// <summary>
    /// Arguments of a request to promote an object to another lifecycle state.
    /// </summary>
    /// <include file="doc/documents.xml" path="doc/file[@name='class']"/>
    public class LifecyclePromoteEventArgs {
        /// <summary>
        /// These are set once by the constructor; the private setters stop handlers from replacing
        /// them.
        /// </summary>
        private ILifecycleable _object;
        private IState _to;
        private string _cleanUrl;

        public ILifecycleable Object {
            get { return this._object; }
            private set { this._object = value; }
        }

        public IState To {
            get { return this._to; }
            private set { this._to = value; }
        }

        /// <summary>
        /// The current request URL without lcsid, so a handler can redirect there without
        /// triggering another promotion.
        /// </summary>
        public string CleanUrl {
            get { return this._cleanUrl; }
            private set { this._cleanUrl = value; }
        }

        public LifecyclePromoteEventArgs(ILifecycleable obj, IState to, string cleanUrl) {
            this.Object = obj;
            this.To = to;
            this.CleanUrl = cleanUrl;
        }
    }

    /// <summary>
    /// Shows the lifecycle of an object and allows to promote it to another state.
    /// </summary>
    /// <include file="doc/documents.xml" path="doc/file[@name='class']"/>
    public class LifecycleEditControl : IceNetWebControl, INamingContainer {
        #region attributes
        /// <summary>
        /// Backing field for both Lifecycleable and Object. The only difference between the two
        /// properties is that the Object setter forces the child controls to be rebuilt.
        /// </summary>
        private ILifecycleable _object;
        private bool _isReadOnly = false;
        /// <summary>
        /// Only the constructor that takes showHistory sets this; otherwise it stays false and no
        /// history is rendered.
        /// </summary>
        private bool _showHistory;
        #endregion      

        #region properties
        public ILifecycleable Lifecycleable {
            get { return this._object; }
            set { this._object = value; }
        }
        #endregion

        #region Events

        public event LifecyclePromoteEventHandler Promote;

        #endregion

        #region Properties

        /// <include file="doc/documents.xml" path="doc/property[@name='Object']"/>
        public ILifecycleable Object {
            get { return this._object; }
            // Resetting ChildControlsCreated makes the next EnsureChildControls rebuild the
            // display for the new object.
            set { this._object = value; this.ChildControlsCreated = false; }
        }
        /// <include file="doc/documents.xml" path="doc/property[@name='IsReadOnly']"/>
        public bool ReadOnly {
            get { return this._isReadOnly; }
            set { this._isReadOnly = value; this.ChildControlsCreated = false; }
        }

        #endregion

        /// <summary>
        /// Every constructor sets _isReadOnly directly and subscribes onInit to Init. Only this one
        /// sets Width, which CreateChildControls copies to the image.
        /// </summary>
        public LifecycleEditControl(ILifecycleable pObject, bool isReadOnly, Unit width) {
            this.Object = pObject;
            this.Width = width;
            this._isReadOnly = isReadOnly;

            this.Init += new EventHandler(onInit);
        }
        public LifecycleEditControl(ILifecycleable pObject, bool isReadOnly) {
            this.Object = pObject;
            this._isReadOnly = isReadOnly;

            this.Init += new EventHandler(onInit);
        }     

        public LifecycleEditControl(ILifecycleable pObject, bool isReadOnly, bool showHistory) {
            this.Object = pObject;
            this._isReadOnly = isReadOnly;
            this._showHistory = showHistory;

            this.Init += new EventHandler(onInit);
        }



        #region methods

        /// <summary>
        /// Runs during Init. A promotion fires only when all of these hold: the control is
        /// editable, the object has an id, the request carries lcsid, and Promote has a subscriber.
        /// The lcsid value is loaded from the repository as an IState.
        /// </summary>
        private void onInit(object sender, EventArgs e) {
            if (!this._isReadOnly) {
                string objId = this._object.Id;
                string lcsId = this.Page.Request["lcsid"];
                if (!string.IsNullOrEmpty(objId) && !string.IsNullOrEmpty(lcsId) && this.Promote != null) {
                    //remove lcsid from url to promote
                    string cleanedRawUrl = UrlUtils.GetUrlWithParam(this.Page.Request, "lcsid", null);

                    this.Promote(this, new LifecyclePromoteEventArgs(this._object, this.Repository.Get<IState>(lcsId), cleanedRawUrl));
                }
            }
        }

        
        
        /// <include file="doc/documents.xml" path="doc/method[@name='CreateChildControls()']"/>
        protected override void CreateChildControls() {
            //Div for asyncron updates
            WebControl async = new WebControl(HtmlTextWriterTag.Div);
            async.CssClass = "ice_async";
            this.Controls.Add(async);

            if (!this.ReadOnly) {
                async.Controls.Add(new IceNetLabel(SR.Lifecycle_CurrentState + ": "+ 
                                LifecycleUtils.GetDisplayName(_object.LifecycleableState), IceNetStyleClass.Bold));
                async.Controls.Add(new IceNetLineBreak());            

                 //state description
                async.Controls.Add(new IceNetLabel(
                LifecycleUtils.GetDescription(_object.LifecycleableState)
                , IceNetStyleClass.Italic));
                async.Controls.Add(new IceNetLineBreak());

            }

            // Both values are URL-encoded. A new GUID on each render makes every image URL
            // different, and edit=1 is added only when the control is not read-only.
            string imageUrlStr = "~/lifecycleimage.ashx?oid=" + IceNetWebControl.Url(this.Object.Id) + "&guid=" + IceNetWebControl.Url(Guid.NewGuid().ToString());
            if (!this.ReadOnly) imageUrlStr += "&edit=1";
               
            //image
            IceNetImage image = new IceNetImage(imageUrlStr);
            // The usemap reference has matching map markup only when not read-only, because the
            // map from DrawGraph is added only in that branch.
            image.Attributes["usemap"] = "#lifecycle";
            image.Width = this.Width;
            async.Controls.Add(image);
            if (!this.ReadOnly) {

            //graph: you have to know which states can be selected and which will be grayed out
                LifecycleGraphHelper lc = new LifecycleGraphHelper(this.Repository);

                byte[] imageBytes;
                string imageMap;
                // The link template appends lcsid={0} with & if the raw URL already has a query,
                // and with ? otherwise. For example, /page.aspx?oid=5 gives
                // /page.aspx?oid=5&lcsid={0}, and /page.aspx gives /page.aspx?lcsid={0}. A click
                // therefore returns to this page, where onInit handles lcsid.
                lc.DrawGraph(this.Object, this.IceNetUserName, new LifecycleGraphHelper.UrlTemplate(this.Page.Request.RawUrl + (this.Page.Request.RawUrl.IndexOf('?') >= 0 ? "&" : "?") + "lcsid={0}", null), this.ReadOnly, out imageBytes, out imageMap);

                LiteralControl imageMapLiteral = new LiteralControl(imageMap);
                async.Controls.Add(imageMapLiteral);
            }
            // The history is placed inside the same div, below the image.
            if (this._showHistory) {

                async.Controls.Add(new IceNetLineBreak());
                async.Controls.Add(new LifecycleHistoryControl(this._object));
            }

        }

        #endregion

    }
}
