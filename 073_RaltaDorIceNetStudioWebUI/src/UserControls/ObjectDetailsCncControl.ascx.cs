/*
 * Lets a user link the displayed object to another object, either one picked from the clipboard or
 * a new object created on the spot. On the first load, FillCreateAndConnectList walks the
 * relationship types of the object's type in both directions. It fills a dropdown with every
 * object type, including subtypes, that can sit on the other end, and each item value encodes
 * direction, relationship type id and object type id. CreateAndConnectBtn_Click decodes that value
 * and creates the object and relationship in one transaction. The clipboard path instead redirects
 * to a relationship creation page with both ids.
 */
namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Web;
    using RaltaDor.IceNet.Sdk;
    using RaltaDor.IceNet.Studio.Web.UI.Components;
    using RaltaDor.IceNet.Web.UI;
    using System;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Collections;

    public class ObjectDetailsCncControl : BaseUserControl
    {
        protected IObject m_pObject;

        protected System.Web.UI.WebControls.RadioButton aspRadioButtonConnectObj2Clip;
        protected System.Web.UI.WebControls.RadioButton aspRadioButtonConnectClip2Obj;
        protected System.Web.UI.HtmlControls.HtmlInputSubmit Submit2;
        protected System.Web.UI.WebControls.DropDownList htmlDropDownConnect;
        protected System.Web.UI.HtmlControls.HtmlInputText htmlInputNewObjectName;
        protected System.Web.UI.WebControls.CheckBox htmlCheckBoxShowTypeNames;
        protected System.Web.UI.WebControls.CheckBox htmlCheckBoxCreateConnectAndJump;
        protected System.Web.UI.HtmlControls.HtmlInputSubmit Submit1;        

        protected override void OnInit(System.EventArgs e)
        {
            Init += new System.EventHandler(this.Page_Init);
            Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        protected void Page_Init(object sender, System.EventArgs e)
        {
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Filled only on the first request; later postbacks keep the items the page restored,
            // so the selection survives until ShowTypeNames_Changed rebuilds the list.
            if (!IsPostBack)
            {
                FillCreateAndConnectList(this.Object);
            }
        }

        #region Accessors

        // --- Object ---
        public RaltaDor.IceNet.Core.Model.IObject Object
        {
            get
            {
                return m_pObject;
            }
            set
            {
                m_pObject = value;
            }
        }

        #endregion

        /// <summary>
        /// Only clipboard items of type Object count; if several are selected, the last one found
        /// in the loop is used.
        /// </summary>
        protected void ConnectFromClipboardBtn_Click(Object sender, EventArgs e)
        {
            IObject pObjectToDrop = null;

            CClipboard objClipboard = new CClipboard(Page);
            objClipboard.Load();
            ClipboardItem[] items = objClipboard.GetSelectedItems();
            foreach (ClipboardItem item in items)
            {
                if (item.ItemType == ClipboardItemType.Object)
                {
                    pObjectToDrop = Repository.GetObject(item.Id);
                }
            }

            if (pObjectToDrop == null)
            {
                // No Object to connect
                return;
            }

            // Both ends of the future relationship need write access on their folders before the
            // creation page is opened.
            CheckAuthorization(pObjectToDrop.Folder, AuthorizationLevel.Write);
            CheckAuthorization(Object.Folder, AuthorizationLevel.Write);

            IObject pFrom, pTo;
            // With the object-to-clipboard option checked, the displayed object is the source;
            // otherwise the clipboard object is.
            pFrom = aspRadioButtonConnectObj2Clip.Checked ? Object : pObjectToDrop;
            pTo = aspRadioButtonConnectObj2Clip.Checked ? pObjectToDrop : Object;
            // Ids go through Url so they travel intact as query-string values.
            Response.Redirect("relationship_create.aspx?from=" + IceNetWebUserControl.Url(pFrom.Id) + "&to=" + IceNetWebUserControl.Url(pTo.Id));
        }

        /// <summary>
        /// Keys have the form direction,relTypeId,objTypeId; for example, "F,R1,T7" stands for
        /// forward relationship type R1 ending at type T7. Values are the arrow text shown to the
        /// user. The Hashtable collapses a type reached twice through the same relationship type
        /// into one entry.
        /// </summary>
        private void FillCreateAndConnectList(IObject pObject)
        {
            // Collect the IDs of the child object types the user can create
            // and the corresponding transport types
            Hashtable htAvailable = new Hashtable();
            IRelType[] aRelTypesFrom = pObject.ObjType.GetRelTypes(RelDirection.Forward, true);
            foreach (IRelType pRelType in aRelTypesFrom)
            {
                IObjType[] aObjTypesTo = pRelType.GetRelatedTypes(Direction.To);
                foreach (IObjType pObjTypeTo in aObjTypesTo)
                {
                    string displayedRelTypeName = htmlCheckBoxShowTypeNames.Checked ?
                        pRelType.Name : pRelType.DisplayName;
                    // F marks the displayed object as the source of the relationship, so the new
                    // object becomes its target.
                    FillCreateAndConnectListRec(pObjTypeTo, htAvailable, "F," + pRelType.Id + ",", "-> " + displayedRelTypeName + " -> ");
                }
            }

            // Collect the IDs of the parent object types the user can create
            // and the corresponding transport types.
            IRelType[] aRelTypesTo = pObject.ObjType.GetRelTypes(RelDirection.Reverse, true);
            foreach (IRelType pRelType in aRelTypesTo)
            {
                IObjType[] aObjTypesFrom = pRelType.GetRelatedTypes(Direction.From);
                foreach (IObjType pObjTypeFrom in aObjTypesFrom)
                {
                    string displayedRelTypeName = htmlCheckBoxShowTypeNames.Checked ?
                        pRelType.Name : pRelType.DisplayName;
                    // T marks the displayed object as the target, so the new object becomes the
                    // source.
                    FillCreateAndConnectListRec(pObjTypeFrom, htAvailable, "T," + pRelType.Id + ",", "<- " + displayedRelTypeName + " <- ");
                }
            }

            // Fill dropdown list ordered by displayed text
            string[] aKeys = new string[htAvailable.Count];
            htAvailable.Keys.CopyTo(aKeys, 0);
            // Sorting is on the key strings, not on the shown text, so F entries come before T
            // entries, and each group is ordered by relationship type id and then object type id.
            Array.Sort(aKeys);
            foreach (string key in aKeys)
            {
                htmlDropDownConnect.Items.Add(new ListItem((string)htAvailable[key], key));
            }
        }

        /// <summary>
        /// Adds one entry for the type, then recurses into each subtype with the same prefixes, so
        /// every descendant type can be chosen for the same relationship; a subtype reached again
        /// only overwrites its own key with the same text.
        /// </summary>
        private void FillCreateAndConnectListRec(IObjType pObjType, Hashtable ht, string keyPrefix, string valuePrefix)
        {
            string displayedName = htmlCheckBoxShowTypeNames.Checked ?
                pObjType.Name : pObjType.DisplayName;
            ht[keyPrefix + pObjType.Id] = valuePrefix + displayedName;

            // Collect subtypes recursively
            IObjType[] aSubtypes = pObjType.GetSubtypes();
            foreach (IObjType pSubtype in aSubtypes)
            {
                FillCreateAndConnectListRec(pSubtype, ht, keyPrefix, valuePrefix);
            }
        }

        #region Submit Handler

        /// <summary>
        /// Does nothing when the name is empty, when no item is selected, or when the selected
        /// value does not split into exactly three comma-separated parts, for instance when an id
        /// itself contains a comma.
        /// </summary>
        public void CreateAndConnectBtn_Click(Object sender, EventArgs e)
        {
            IObject pObject = this.Object;
            CheckAuthorization(pObject.Folder, AuthorizationLevel.Write);
            string name = htmlInputNewObjectName.Value;
            if (name == "")
            {
                return;
            }
            if (htmlDropDownConnect.SelectedItem == null)
            {
                return;
            }
            string actionAndTypeId = htmlDropDownConnect.SelectedItem.Value;
            string[] aActionAndTypeId = actionAndTypeId.Split(new char[] { ',' });
            if (aActionAndTypeId.Length != 3)
            {
                return;
            }
            // Any prefix other than F is treated as reverse; From here means the displayed object
            // is the relationship's source.
            Direction dir = aActionAndTypeId[0].Equals("F") ? Direction.From : Direction.To;

            IRelType pRelType = Repository.GetRelTypeById(aActionAndTypeId[1]);
            IObjType pObjType = Repository.GetObjTypeById(aActionAndTypeId[2]);
            string newObjectId = "";
            // The new object is created in the displayed object's folder, and it is created
            // together with its relationship in one transaction.
            Repository.ExecuteTransaction(new Transactional(delegate
            {
                IObject pObjNew = pObjType.CreateObject(pObject.Folder, name, "");
                if (dir == Direction.From)
                {
                    pRelType.CreateRelationship(pObject, pObjNew, "");
                }
                else
                {
                    pRelType.CreateRelationship(pObjNew, pObject, "");
                }
                // The id is captured inside the delegate because the optional redirect after the
                // transaction needs it.
                newObjectId = pObjNew.Id;
            }));

            // Without the jump option, no redirect happens and the same page is rendered again.
            if (htmlCheckBoxCreateConnectAndJump.Checked)
            {
                Response.Redirect(GetObjectUrl(newObjectId));
            }
        }

        /// <summary>
        /// The list is cleared first because FillCreateAndConnectList only adds items; the checkbox
        /// chooses between internal names and display names.
        /// </summary>
        public void ShowTypeNames_Changed(Object sender, EventArgs e)
        {
            htmlDropDownConnect.Items.Clear();
            FillCreateAndConnectList(this.Object);
        }
        #endregion

        #region Events

        public event UrlProviderEventHandler ProvideUrl;

        #endregion

        #region ObjectURL

        /// <summary>
        /// UrlManager gives the default detail URL, and ProvideUrl subscribers may replace it
        /// through the event args.
        /// </summary>
        protected string GetObjectUrl(string objectId)
        {
            string url = UrlManager.GetObjectDetailUrl(objectId, true);
            if (ProvideUrl != null)
            {
                UrlProviderEventArgs eventArgs = new UrlProviderEventArgs(UrlItem.Object, objectId, url);
                ProvideUrl(this, eventArgs);
                url = eventArgs.Url;
            }
            return url;
        }

        #endregion
    }
}
