/*
 * Shows the details of one item fetched through the data service: a title and title image chosen
 * by item kind, then a task pane of collapsible sections. The sections come from every class in
 * this assembly marked with ItemDetailsContentAttribute whose item type matches the item. The
 * public ShowDetails(ItemType, string) checks that the item exists, sets the title and stores the
 * kind and id, then calls the private ShowDetails(), which builds the sections from those stored
 * fields. Sections are sorted by priority and filled either at once or when a collapsed one is
 * clicked. A ForceUpdateContent event from one section refreshes the other expanded sections.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using Drawing = System.Drawing;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails
{
    //----------------------------------------------------------------------------

    public class ItemDetailsControl : BaseControl, IItemDetailsControl
    {
        //------------------------------------------------------------------------
        // Values
        //------------------------------------------------------------------------

        #region Values

        private const int c_titleBorderHeight = 27;

        /// <summary>
        /// Created in InitializeComponent and docked to fill the control; holds one Expando per
        /// content section, each with that content as its first item, which GetExpandoForContent
        /// relies on.
        /// </summary>
        private TaskPane m_pTaskPane = null;
        /// <summary>
        /// Kind used to match content attributes: Object for chart kinds and ObjectMultiple, Party
        /// after a Person or organization request, otherwise the requested kind itself.
        /// </summary>
        private ItemType m_itemSuperClassType = ItemType.None;
        /// <summary>
        /// Specific requested kind, kept apart from the supertype so that content registered for,
        /// say, ModelChart is found next to content registered for Object.
        /// </summary>
        private ItemType m_itemType = ItemType.None;
        /// <summary>
        /// Id of the shown item, handed to every content constructor in ShowDetails().
        /// </summary>
        private string m_itemId = System.String.Empty;
        /// <summary>
        /// Image returned by the Image property; null while nothing is shown or when an object type
        /// image could not be loaded.
        /// </summary>
        private Drawing.Image m_pTitleImage = null;
        /// <summary>
        /// Contents built by the last ShowDetails() in priority order, including any that were left
        /// out of the pane; null until details have been shown once.
        /// </summary>
        private List<IContent> m_pContentList = null;

        #endregion

        //------------------------------------------------------------------------
        // Constructors
        //------------------------------------------------------------------------
        #region Constructors

        public ItemDetailsControl(IDataService pService, IMainForm pMainForm, string id, string title)
            : base(pService, pMainForm, id, title)
        {
            // We start with undefined item type
            m_itemSuperClassType = ItemType.None;
            // m_itemType keeps its None initializer, so no content can match until ShowDetails is
            // called with a real kind.
            m_itemId = System.String.Empty;

            // Only the empty task pane is built here; nothing is fetched from the service.
            InitializeComponent();
        }

        //--------------------------------------------------------------------

        public ItemDetailsControl(IDataService pService, IMainForm pMainForm, string id, string title, ItemType itemType, string itemId)
            : base(pService, pMainForm, id, title)
        {
            // Stored before ShowDetails runs so that the id comparison inside it finds no change
            // and keeps m_itemType.
            m_itemId = itemId;

            // Charts and multiple-object items are objects, so the supertype becomes Object and
            // generic object sections match, while m_itemType keeps the chart kind for
            // chart-specific sections. Example: ModelChart gives supertype Object and type
            // ModelChart.
            if ((itemType == ItemType.ObjectMultiple) ||
                (itemType == ItemType.ModelChart) ||
                (itemType == ItemType.DataChart) ||
                (itemType == ItemType.PackageChart) ||
                (itemType == ItemType.OrganizationChart))
            {
                m_itemSuperClassType = ItemType.Object;
                m_itemType = itemType;
            }
            else
            {
                // Every other kind is its own supertype, so only content registered for that kind
                // matches.
                m_itemSuperClassType = itemType;
                m_itemType = itemType;
            }

            // The task pane has to exist before ShowDetails, because ShowDetails() clears and
            // refills its Expandos.
            if (!InitializeComponent())
            {
                return;
            }

            // Passes the supertype, not itemType, so a ModelChart runs the Object case (object
            // type image), not the chart case. Inside, Object equals m_itemSuperClassType and the
            // id is unchanged, so m_itemType stays ModelChart. The result is ignored; on failure
            // the pane just stays empty.
            ShowDetails(m_itemSuperClassType, m_itemId);
        }

        //--------------------------------------------------------------------

        #endregion

        //------------------------------------------------------------------------
        // Initialization
        //------------------------------------------------------------------------
        #region Initialization

        private bool InitializeComponent()
        {
            this.Name = "ItemDetailsControl";


            m_pTaskPane = new TaskPane();
            m_pTaskPane.Dock = System.Windows.Forms.DockStyle.Fill;
            m_pTaskPane.AutoScroll = true;
            this.Controls.Add(m_pTaskPane);

            return true;
        }

        //------------------------------------------------------------------------

        #endregion

        //------------------------------------------------------------------------
        // Public properties
        //------------------------------------------------------------------------

        #region Public properties

        override public Drawing.Image Image
        {
            // Set only by a ShowDetails case that succeeded, so it is null before the first
            // successful call.
            get { return m_pTitleImage; }
        }
        //------------------------------------------------------------------------

        #endregion

        //------------------------------------------------------------------------
        // Image Helpers
        //------------------------------------------------------------------------

        #region Image Helpers

        private string GetImageId(string imageId, bool objectType)
        {
            // For a non-object kind the id is already an image id and passes through unchanged.
            if (objectType == false)
            {
                return imageId;
            }
            // For object types, every type name other than the listed chart, documentation and
            // file names shares the generic object type image. Example: a custom type name returns
            // "System-ObjectType", while Service.DataChart returns itself.
            if ((imageId != Service.ModelChart) &&
                (imageId != Service.DataChart) &&
                (imageId != Service.PackageChart) &&
                (imageId != Service.OrganizationChart) &&
                (imageId != Service.Documentation) &&
                (imageId != Service.File))
            {
                return "System-ObjectType";
            }
            return imageId;
        }

        //------------------------------------------------------------------------

        #endregion

        //------------------------------------------------------------------------
        // Public methods
        //------------------------------------------------------------------------

        #region Public methods


        //--------------------------------------------------------------------
        public bool ShowDetails(ItemType itemType, string itemId)
        {
            // Kept because the Person and organization cases rewrite itemType to Party before the
            // fields are updated below.
            ItemType requestedType = itemType;
            try
            {
                // Each case checks that the item exists through the service and sets the title and
                // image. A false reply returns false before any field is touched, so the previous
                // item stays recorded.
                switch (itemType)
                {
                    case ItemType.ObjectType:
                        ObjectTypeInfo objectTypeInfo;
                        if (!Service.ObjTypeGetInfo(itemId, out objectTypeInfo))
                        {
                            return false;
                        }
                        // The type's name is mapped first, so most object types end up with the
                        // generic object type icon.
                        string imageId = GetImageId(objectTypeInfo.Name, true);
                        // GetImageIndex returns -1 when the image can't be loaded; the title then
                        // shows no image.
                        int typeImageIndex = GetImageIndex(imageId);
                        // The index points into the image list shared through CImageHelper, filled
                        // by GetImageIndex.
                        m_pTitleImage = typeImageIndex >= 0 ? CImageHelper.ImageList.Images[typeImageIndex] : null;
                        Title = objectTypeInfo.DisplayName;
                        break;


                    case ItemType.RelationshipType:
                        RelTypeInfo relTypeInfo;
                        if (!Service.RelTypeGetInfo(itemId, out relTypeInfo))
                        {
                            return false;
                        }
                        m_pTitleImage = CImageHelper.GetImage("System-RelationshipType");
                        Title = relTypeInfo.DisplayName;
                        break;

                    case ItemType.AttributeType:
                        AttrTypeInfo attrTypeInfo;
                        if (!Service.AttrTypeGetInfo(itemId, out attrTypeInfo))
                        {
                            return false;
                        }
                        m_pTitleImage = CImageHelper.GetImage("System-AttributeType");
                        Title = attrTypeInfo.DisplayName;
                        break;

                    case ItemType.AttributeDefinition:
                        AttrDefInfo attrDefInfo;
                        if (!Service.AttrDefGetInfo(itemId, out attrDefInfo))
                        {
                            return false;
                        }

                        m_pTitleImage = CImageHelper.GetImage("System-AttributeDefinition");
                        Title = attrDefInfo.DisplayName;
                        break;

                    case ItemType.RelAttributeDefinition:
                        RelAttrDefInfo relAttrDefInfo;
                        if (!Service.RelAttrDefGetInfo(itemId, out relAttrDefInfo))
                        {
                            return false;
                        }

                        m_pTitleImage = CImageHelper.GetImage("System-AttributeDefinition");
                        Title = relAttrDefInfo.DisplayName;
                        break;

                    case ItemType.Package:
                        PackageInfo packageInfo;
                        if (!Service.PackageGetInfo(itemId, out packageInfo))
                        {
                            return false;
                        }
                        m_pTitleImage = CImageHelper.GetImage("System-Package");
                        Title = packageInfo.DisplayName;
                        break;

                    case ItemType.Person:
                        PartyInfo personInfo;
                        if (!Service.PartyGetInfo(itemId, out personInfo))
                        {
                            return false;
                        }
                        // Rewriting to Party makes Party the supertype while requestedType stays
                        // Person. This differs from the supertype, so m_itemType becomes Person
                        // and both Party and Person sections match.
                        itemType = ItemType.Party;
                        m_pTitleImage = CImageHelper.GetImage(OrganizationChart.PartyNode.GetImageId(PartyType.Person));
                        Title = personInfo.Name;
                        break;

                    case ItemType.ExternalOrganization:
                        PartyInfo externalOrgInfo;
                        if (!Service.PartyGetInfo(itemId, out externalOrgInfo))
                        {
                            return false;
                        }
                        // Same rewrite as for Person, keeping ExternalOrganization as the specific
                        // kind.
                        itemType = ItemType.Party;
                        m_pTitleImage = CImageHelper.GetImage(OrganizationChart.PartyNode.GetImageId(PartyType.ExternalOrganization));
                        Title = externalOrgInfo.Name;
                        break;

                    case ItemType.InternalOrganization:
                        PartyInfo internalOrgInfo;
                        if (!Service.PartyGetInfo(itemId, out internalOrgInfo))
                        {
                            return false;
                        }
                        // Same rewrite as for Person, keeping InternalOrganization as the specific
                        // kind.
                        itemType = ItemType.Party;
                        m_pTitleImage = CImageHelper.GetImage(OrganizationChart.PartyNode.GetImageId(PartyType.InternalOrganization));
                        Title = internalOrgInfo.Name;
                        break;

                    case ItemType.Party:
                        PartyInfo partyInfo;
                        if (!Service.PartyGetInfo(itemId, out partyInfo))
                        {
                            return false;
                        }
                        // With a plain Party request, the icon comes from the party's own type
                        // returned by the service.
                        m_pTitleImage = CImageHelper.GetImage(OrganizationChart.PartyNode.GetImageId(partyInfo.PartyType));
                        Title = partyInfo.Name;
                        break;

                    // A Matrix is looked up as a folder, so it gets the folder icon and the folder
                    // name.
                    case ItemType.Matrix:
                        FolderInfo matrixFolder;
                        if (!Service.FolderGetInfo(itemId, out matrixFolder))
                        {
                            return false;
                        }

                        m_pTitleImage = CImageHelper.GetImage("System-Folder");
                        Title = matrixFolder.Name;
                        break;

                    case ItemType.Object:
                        ObjectInfo objectInfo;
                        if (!Service.ObjectGetInfo(itemId, out objectInfo))
                        {
                            return false;
                        }

                        // The image is keyed by the object's type name, unmapped, and loaded from
                        // the service the first time; -1 leaves the title without an image.
                        int objImageIndex = GetImageIndex(objectInfo.ObjTypeName);
                        m_pTitleImage = objImageIndex >= 0 ? CImageHelper.ImageList.Images[objImageIndex] : null;
                        Title = objectInfo.Name;
                        break;



                    // Reached only when ShowDetails is called directly with a chart kind, because
                    // the constructor passes Object for these.
                    case ItemType.ModelChart:
                    case ItemType.DataChart:
                    case ItemType.PackageChart:
                    case ItemType.OrganizationChart:
                        ObjectInfo chartInfo;
                        if (!Service.ObjectGetInfo(itemId, out chartInfo))
                        {
                            return false;
                        }
                        m_pTitleImage = CImageHelper.GetImage("System-Chart");
                        Title = chartInfo.Name;
                        break;


                    // The title is the relationship type's display name, not a name of the
                    // relationship itself.
                    case ItemType.ObjectRelationship:
                        RelationshipInfo relationship;
                        if (!Service.RelationshipGetInfo(itemId, out relationship))
                        {
                            return false;
                        }
                        m_pTitleImage = CImageHelper.GetImage("System-RelationshipType");
                        Title = relationship.RelTypeDisplayName;
                        break;

                    case ItemType.AuthorizationItem:
                        SysAuthItemInfo[] pSysAuthItemArray = null;
                        // There is no single-item lookup here; the full list is fetched and
                        // searched by Id in order, and the first match wins.
                        if (!Service.SysAuthItemGetList(out pSysAuthItemArray))
                        {
                            return false;
                        }
                        SysAuthItemInfo sysAuthItemInfo = default(SysAuthItemInfo);
                        bool bTest = false;
                        foreach (SysAuthItemInfo sysAuthItem in pSysAuthItemArray)
                        {
                            if (sysAuthItem.Id.Equals(itemId))
                            {
                                bTest = true;
                                sysAuthItemInfo = sysAuthItem;
                                break;
                            }
                        }
                        // A missing id throws instead of returning false, so the catch below shows
                        // a message box and the method then returns false.
                        if (bTest == false)
                        {
                            throw new System.Exception("Couldn't find system autorization item of id " + itemId + " between authorizations items defined in database");
                        }
                        m_pTitleImage = CImageHelper.GetImage("System-ProfileDetails");
                        Title = sysAuthItemInfo.Name;
                        break;

                    case ItemType.Qualification:

                        QualificationInfo[] pQualificationArray = null;
                        // Same list-and-scan lookup as for authorization items; bTest is reused
                        // from that case's declarations.
                        if (!Service.QualificationGetList(out pQualificationArray))
                        {
                            return false;
                        }
                        QualificationInfo qualificationInfo = default(QualificationInfo);
                        bTest = false;
                        foreach (QualificationInfo sysAuthItem in pQualificationArray)
                        {
                            if (sysAuthItem.Id.Equals(itemId))
                            {
                                bTest = true;
                                qualificationInfo = sysAuthItem;
                                break;
                            }
                        }
                        if (bTest == false)
                        {
                            throw new System.Exception("Couldn't find system qualification item of id " + itemId + " between qualifications items defined in database");
                        }

                        m_pTitleImage = CImageHelper.GetImage("System-Qualification");
                        Title = qualificationInfo.Name;
                        break;


                    case ItemType.PolicyClass:

                        {
                            PolicyClassInfo PolClassInfo;

                            // An unknown policy class throws, so the user sees a message box
                            // instead of the silent false of most other cases.
                            if (!Service.PolicyClassGetById(itemId, out PolClassInfo))
                            {
                                throw new System.Exception("Policy class [" + itemId + "] not found in database");
                            }

                            m_pTitleImage = CImageHelper.GetImage("System-PolicyClass");
                            Title = PolClassInfo.Name;
                        }
                        break;

                    case ItemType.Policy:
                        {
                            PolicyInfo PolInfo;

                            // Same as for policy classes: a missing policy becomes a visible
                            // error.
                            if (!Service.PolicyGetById(itemId, out PolInfo))
                            {
                                throw new System.Exception("Policy [" + itemId + "] not found in database");
                            }

                            m_pTitleImage = CImageHelper.GetImage("System-Policy");
                            Title = PolInfo.Name;
                        }
                        break;


                    case ItemType.Vault:
                        VaultInfo VaultInfo;
                        if (!Service.VaultGetInfo(itemId, out VaultInfo))
                        {
                            return false;
                        }
                        m_pTitleImage = CImageHelper.GetImage("System-Vault");
                        Title = VaultInfo.Name;
                        break;

                    case ItemType.NumberRange:
                        NumberRangeInfo NumberRangeInfo;
                        if (!Service.NumberRangeGetInfo(itemId, out NumberRangeInfo))
                        {
                            return false;
                        }
                        m_pTitleImage = CImageHelper.GetImage("System-FileVersions");
                        Title = NumberRangeInfo.Name;
                        break;

                    case ItemType.FileType:
                        FileContentInfo FileContentInfo;
                        // The fetched info serves only as an existence check; the title is the id
                        // itself.
                        if (!Service.FileContentGetInfoByUuid(itemId, out FileContentInfo))
                        {
                            return false;
                        }
                        m_pTitleImage = CImageHelper.GetImage("System-File");
                        Title = itemId;
                        break;

                    // Kinds without a case return false and leave the shown item unchanged.
                    default:
                        return false;
                }

                // The specific kind is replaced only when the request names a new kind or a new
                // item. Example: the constructor's Object call for an already stored ModelChart
                // matches both, so ModelChart survives; a later Package request sets m_itemType to
                // Package.
                if ((requestedType != m_itemSuperClassType) || (itemId != m_itemId))
                {
                    m_itemType = requestedType;
                }
                // After a Person or organization request this is Party, not the requested kind.
                m_itemSuperClassType = itemType;
                m_itemId = itemId;
                // The fields above must be set first, because ShowDetails() reads them to pick the
                // sections.
                return ShowDetails();
            }
            catch (ServiceErrorException e)
            {
                // Service failures carry their text in ServiceResult["ErrorMessage"]; this also
                // covers failures raised while the sections are being built.
                System.Windows.Forms.MessageBox.Show("Can't show item details: " + e.ServiceResult["ErrorMessage"].ToString(),
                                                     "Server error:");
            }
            catch (System.Exception e)
            {
                // Also catches the not-found exceptions thrown above and any failure while
                // creating content by reflection.
                System.Windows.Forms.MessageBox.Show("Can't show item details: " + e.Message,
                                                     "Unexpected error:");
            }
            // Reached only after an exception has been reported.
            return false;
        }
        //------------------------------------------------------------------------
        public bool Synchronize()
        {
            return false;
        }

        //------------------------------------------------------------------------

        #endregion

        #region Private methods

        //------------------------------------------------------------------------

        private void ManageException(string localMessage, System.Exception ex)
        {
            // Forwards to GUIExceptionHelper with this control as the owner.
            GUIExceptionHelper.ManageException(this, localMessage, ex);
        }

        //------------------------------------------------------------------------

        private void ManageError(string localMessage, string errorMessage)
        {
            // Forwards to GUIExceptionHelper with this control as the owner.
            GUIExceptionHelper.ManageError(this, localMessage, errorMessage);
        }

        //------------------------------------------------------------------------



        private bool ShowDetails()
        {
            // Old sections go first; m_pContentList is replaced only after the new list has been
            // sorted.
            m_pTaskPane.Expandos.Clear();

            Assembly assembly = this.GetType().Assembly;
            List<IContent> pContentList = new List<IContent>();
            // Every type in this control's assembly is scanned on each call, so a new content
            // class only needs the attribute to be picked up.
            foreach (Type type in assembly.GetTypes())
            {
                if (System.Attribute.IsDefined(type, typeof(ItemDetailsContentAttribute), true))
                {
                    foreach (ItemDetailsContentAttribute attribute in type.GetCustomAttributes(typeof(ItemDetailsContentAttribute), true))
                    {
                        // Each class can match on either the supertype or the specific kind. The
                        // break makes one instance per class even when several attributes match;
                        // the first matching attribute's ItemType goes to the constructor.
                        if ((attribute.ItemType == m_itemSuperClassType) || (attribute.ItemType == m_itemType))
                        {
                            // A content class needs a constructor taking (IDataService, string,
                            // ItemType) and must also be a Control for the cast below; otherwise
                            // the exception reaches the public ShowDetails' catch.
                            IContent pContent = (IContent)System.Activator.CreateInstance(type, new Object[] { Service, m_itemId, attribute.ItemType });
                            // Each section's event is wired here and handled by
                            // Content_ForceUpdateContent.
                            pContent.ForceUpdateContent += new System.EventHandler(this.Content_ForceUpdateContent);
                            pContentList.Add(pContent);
                            break;
                        }
                    }
                }
            }

            // Each content's priority is read from the attributes chosen by getItemTypeForContent,
            // so the same class can rank differently under different kinds. List.Sort is not
            // stable, so equal priorities have no fixed order.
            pContentList.Sort(delegate(IContent pContent1, IContent pContent2)
            {
                ItemType content1Type = this.getItemTypeForContent(pContent1);
                ItemType content2Type = this.getItemTypeForContent(pContent2);

                return pContent1.GetAttributes(content1Type).Priority.CompareTo(pContent2.GetAttributes(content2Type).Priority);
            });

            m_pContentList = pContentList;
            // Only the first section in priority order is expanded; later ones start collapsed.
            bool expandFirstExpando = true;
            foreach (IContent pContent in pContentList)
            {
                ItemType ict = this.getItemTypeForContent(pContent);
                Expando expando = new Expando();
                expando.Items.Add((Control)pContent);
                expando.Text = pContent.Title;
                expando.Click += new System.EventHandler(this.Expando_Click);

                if (expandFirstExpando)
                {
                    expando.Expand();
                }
                else
                {
                    expando.Collapse();
                }
                expandFirstExpando = false;


                
                // Sections not marked collapsed are filled now. One whose UpdateContent fails is
                // left out of the pane but stays in m_pContentList. Collapsed sections are added
                // empty and filled on click.
                if (!pContent.GetAttributes(ict).Collapsed)
                {
                    if (pContent.UpdateContent())
                    {
                        // Expanded height is the content's own height plus the title band.
                        // Example: content needing 200 gives 227.
                        expando.ExpandedHeight = pContent.HeightRequired + c_titleBorderHeight;
                        m_pTaskPane.Expandos.Add(expando);
                    }
                }
                else
                {
                    // This overrides Expand above, so even the first section stays shut when its
                    // attributes ask for it.
                    expando.Collapsed = true;
                    m_pTaskPane.Expandos.Add(expando);
                }
            }
            return true;
        }

        //------------------------------------------------------------------------
        private void Content_ForceUpdateContent(object sender, System.EventArgs e)
        {
            // The sender is skipped. Sections never added to the pane have no Expando and are
            // skipped as well, and collapsed ones are reloaded later when clicked.
            foreach (IContent pContent in m_pContentList)
            {
                if (!ReferenceEquals(pContent, sender))
                {
                    Expando pExpando = GetExpandoForContent(pContent);
                    if ((pExpando != null) && !pExpando.Collapsed)
                    {
                        pContent.UpdateContent();
                    }
                }
            }
        }

        //------------------------------------------------------------------------	
        //------------------------------------------------------------------------	
        //------------------------------------------------------------------------	
        private Expando GetExpandoForContent(IContent content)
        {
            // Matched by reference on the first item, which ShowDetails() sets to the content
            // control; returns null when no section holds the content.
            foreach (Expando pExpando in m_pTaskPane.Expandos)
            {
                if ((pExpando.Items.Count > 0) && (ReferenceEquals(pExpando.Items[0], content)))
                {
                    return pExpando;
                }
            }

            return null;
        }
        //------------------------------------------------------------------------	
        private ItemType getItemTypeForContent(IContent pContent)
        {
            // The supertype's attributes win when the content defines them. Example: a content
            // with attributes for both Object and ModelChart uses the Object ones on a model
            // chart.
            if (pContent.DefinesAttributesFor(m_itemSuperClassType))
            {
                return m_itemSuperClassType;
            }
            return m_itemType;

        }
        //------------------------------------------------------------------------	
        private void Expando_Click(object sender, System.EventArgs e)
        {
            // The handler is wired only to Expandos; any other sender is ignored.
            if ((sender is Expando) == false)
            {
                return;
            }
            Expando expanto = (Expando)sender;
            // Acts only when the section reports Collapsed at event time.
            if (expanto.Collapsed == false)
            {
                return;
            }
            UpdateExpando(expanto);

        }
        //------------------------------------------------------------------------	
        //------------------------------------------------------------------------	
        private bool UpdateExpando(Expando pExpando)
        {
            // A section that is still animating is left alone; the click then does not load it.
            if (pExpando.Animating)
            {
                return false;
            }

            if ((pExpando.Items.Count > 0) && ((pExpando.Items[0]) is IContent))
            {
                IContent pContent = (IContent)pExpando.Items[0];
                ItemType ict = this.getItemTypeForContent(pContent);
                // Reloads when the content has never measured itself (height -1) or has caching
                // turned off. A cached content with a known height keeps its old data and height.
                if ((pContent.HeightRequired == -1) || (pContent.GetAttributes(ict).Caching == false))
                {
                    if (pContent.UpdateContent())
                    {
                        // Height rule as in ShowDetails(): content height plus the title band.
                        pExpando.ExpandedHeight = pContent.HeightRequired + c_titleBorderHeight;
                        return true;
                    }
                    return false;
                }
            }
            return false;
        }
        //------------------------------------------------------------------------	
        //------------------------------------------------------------------------	
        private int GetImageIndex(string imageId)
        {
            try
            {
                // Images live in the shared CImageHelper list, so each id is fetched from the
                // service once. A null image or any exception gives -1, and the caller then shows
                // no image.
                if (CImageHelper.Contains(imageId) == false)
                {
                    System.Drawing.Image tmpImage = null;
                    this.Service.ServiceGetImage(imageId, out tmpImage);
                    if (tmpImage == null)
                    {
                        return -1;
                    }
                    CImageHelper.AddImage(imageId, tmpImage);
                }
                return CImageHelper.GetIndex(imageId);
            }
            catch (Exception)
            {
                return -1;
            }
        }


        //------------------------------------------------------------------------
        #endregion
    }
}
