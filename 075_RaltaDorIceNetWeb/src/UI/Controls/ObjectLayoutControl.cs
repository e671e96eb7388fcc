/*
 * Builds an ASP.NET form from an XML layout, either for one model object or for a new object of a
 * given type. CreateChildControls first registers the named templates. It then expands
 * AttributeList and TemplateItem elements into Label, Text and Field elements, editing the layout
 * document in place. Finally it walks the result and creates the controls. Attribute fields become
 * text boxes, drop-down lists or read-only labels; each is registered in attrControls by attribute
 * definition Id and checked by validators that share one validation group. GetChangedAttributes
 * and Save read those controls back through the shared parsing helper, so the form must be built
 * first, which the Load handler does.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Model.Implementation;
    using RaltaDor.IceNet.Sdk;
    using RaltaDor.IceNet.Sdk.Application;
    using RaltaDor.IceNet.Sdk.Implementation;
    using RaltaDor.IceNet.Sdk.Model;
    using RaltaDor.IceNet.Sdk.Utils;
    using RaltaDor.IceNet.Web.Utils;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Xml;

    /// <summary>
    /// A Control class to show a layout of an given RaltaDor.IceNet.Core.Model.IObject
    /// and manage editing.
    /// </summary>
    [ParseChildren(true), PersistChildren(false), DefaultProperty("ReadOnly"), DefaultEvent("SubmitButtonClicked")]
    public class ObjectLayoutControl : IceNetCompositeControl, INamingContainer
    {
        #region Private parameters

        /// <summary>
        /// The IObject for showing the particular data
        /// </summary>
        private IObject _object;
        /// <summary>
        /// The ObjType for showing the particular data
        /// </summary>
        private IObjType _objType;
        /// <summary>
        /// List for pairing attribute ids to webcontrols to post the changed attributes
        /// </summary>
        private Hashtable attrControls;
        /// <summary>
        /// List for pairing attribute ids to labels to right align
        /// </summary>
        private Hashtable attrLabels;
        /// <summary>
        /// General helper class to parse attribute values.
        /// </summary>
        private IGuiAttrValueParsingHelper attrValueParsingHelper;
        /// <summary>
        /// List for template definition
        /// </summary>
        private Dictionary<string, XmlNode> templates;
        /// <summary>
        /// Dictionary for place holder
        /// </summary>
        private Dictionary<string, PlaceHolder> placeHolders;

        #region Fields for readonly properties

        /// <summary>
        /// Adds a AttrDefSpec and a String to replace the value with - a custom template is used when creating the ObjectLayoutControl
        /// </summary>
        private ObservableDictionary<AttrDefSpec, string> customTemplates;
        /// <summary>
        /// Adds a AttrDefSpec and a basevalidator to replace a custom template validator
        /// </summary>
        private ObservableDictionary<AttrDefSpec, BaseValidator> customValidators;
        /// <summary>
        /// Adds a AttrDefSpec and a string for a attribute to set the predefinedvalue
        /// </summary>
        private ObservableDictionary<AttrDefSpec, string> predefinedValues;

        #endregion

        #region Fields for AttributeList configuration

        /// <summary>
        /// Contains a list of all XMLNodes representing a AttributeList element.
        /// </summary>
        private List<XmlNode> attributeListNodes;
        /// <summary>
        /// Contains a list of all XMLNodes representing a TemplateItem element.
        /// </summary>
        private List<XmlNode> templateItemNodes;
        /// <summary>
        /// Contains a list of all XMLNodes that have already been expanded
        /// </summary>
        private List<XmlNode> processedNodes;
        /// <summary>
        /// Contains a list of all IAttrDefs that are used in the layout.
        /// </summary>
        private List<IAttrDef> usedAttrDefs;

        #endregion

        /// <summary>
        /// The location of the layout-xml-file
        /// </summary>
        private string layoutPath;
        /// <summary>
        /// The XmlDocument containing the layout
        /// </summary>
        private XmlDocument layoutDocument;
        /// <summary>
        /// The application configuration of the current repository
        /// </summary>
        private ApplicationConfig applicationConfig;

        #endregion

        #region Additional controls

        /// <summary>
        /// A TextBox that represents the attribute "Name" of the given object
        /// </summary>
        private TextBox nameTextBox = null;

        /// <summary>
        /// A TextBox that represents the attribute "Description" of the given object
        /// </summary>
        private TextBox descriptionTextBox = null;

        #endregion

        #region Events

        // Create event key
        private static readonly object SubmitButtonClickedEventKey = new object();

        /// <summary>
        /// Event handler for receiving btnSubmit click events
        /// </summary>
        public event ButtonClickedEventHandler SubmitButtonClicked
        {
            // Handlers are kept in the control's EventHandlerList under a private static key.
            // CreateButton looks them up by the same key when the save button is clicked, so
            // handlers added after the button was created still run.
            add { this.Events.AddHandler(SubmitButtonClickedEventKey, value); }
            remove { this.Events.RemoveHandler(SubmitButtonClickedEventKey, value); }
        }

        #endregion

        #region Properties

        #region Layout-Properties

        /// <summary>
        /// Width of the inputfields
        /// </summary>
        private Unit _InputWidth = new Unit(20, UnitType.Em);

        /// <summary>
        /// Height of multiline textboxes
        /// </summary>
        private Unit multiLineHeight = new Unit(10, UnitType.Em);

        /// <summary>
        /// Shows or hides descriptions of bulk attributes if the ObjectLayoutControl is in readonly-mode.
        /// </summary>
        public bool ShowBulkAttrsAsMultiline = true;

        /// <summary>
        /// Shows or hides the units of the double and integer attributes.
        /// </summary>
        public bool ShowUnits = true;

        /// <summary>
        /// Shows or hides the calendar-popups of the datetime-attributes.
        /// </summary>
        public bool ShowCalendar = true;

        /// <summary>
        /// Shows or hides the save-button
        /// </summary>
        public bool ShowButton = true;

        /// <summary>
        /// Width of the inputfields
        /// </summary>
        [DefaultValue(typeof(Unit), "20em")]
        public Unit InputWidth
        {
            get { return _InputWidth; }
            set
            {
                // A different width marks the child controls as not created, so the next
                // EnsureChildControls rebuilds them with the new width. Assigning the same value
                // keeps the existing controls and any text already put into them.
                if (!_InputWidth.Equals(value)) { this.ChildControlsCreated = false; }
                _InputWidth = value;
            }
        }

        /// <summary>
        /// Height of multiline textboxes
        /// </summary>
        [DefaultValue(typeof(Unit), "10em")]
        public Unit MultiLineHeight
        {
            get { return multiLineHeight; }
            set
            {
                // Same rebuild rule as InputWidth: only a changed height discards the controls
                // already built.
                if (!multiLineHeight.Equals(value)) { this.ChildControlsCreated = false; }
                multiLineHeight = value;
            }
        }

        #endregion

        #region Data-Properties

        /// <summary>
        /// Is the ObjectLayoutControl in readonly-mode?
        /// </summary>
        public bool ReadOnly;

        #region Fields for updated properties

        /// <summary>
        /// ShowDescriptionToolTip
        /// </summary>
        private bool showDescriptionToolTip = false;

        /// <summary>
        /// A GenericCollectionBase of AttrDefSpec which has to be ignored
        /// </summary>
        private GenericCollectionBase<AttrDefSpec> excludedAttributes = null;

        /// <summary>
        /// If AcceptCommaAsFloatingPoint is true the ObjectLayoutControl replaces comma with dots
        /// </summary>
        private bool acceptCommaAsFloatingPoint = false;
        /// <summary>
        /// A text input is rendered for reference value attributes without a configured reference value list, when this flag is set to TRUE.
        /// </summary>
        private bool allowTextInputAtMissingReferenceValueConfig = true;
        #endregion

        /// <summary>
        /// Aligns numbers to the left or to the right.
        /// </summary>
        [Obsolete("Please use css styles to align the text. To use the old (standard) behavior set AlignNumbers to 'right'.")]
#pragma warning disable CS0618 // Type or member is obsolete
        public TextAlign? AlignNumbers;
#pragma warning restore CS0618 // Type or member is obsolete

        /// <summary>
        /// Validation Group, which can be used to bind one or more controls so that
        /// they all run in a same validation process.
        /// </summary>
        public string ValidationGroup;

        #region Model-Properties

        /// <summary>
        /// The RaltaDor.IceNet.Core.Model.IObject for showing the particular data
        /// </summary>
        public IObject Object
        {
            get
            {
                return _object;
            }
            set
            {
                // Setting an object also replaces ObjType with the object's type. A null clears
                // both, and outside design mode CreateChildControls then throws until one of them
                // is set again.
                if (value != null)
                {
                    this._object = value;
                    this._objType = value.ObjType;
                }
                else
                {
                    this._object = null;
                    this._objType = null;
                }
            }
        }

        /// <summary>
        /// The RaltaDor.IceNet.Core.Model.IObjType for showing the particular data
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public IObjType ObjType
        {
            get
            {
                return _objType;
            }
            set
            {
                // Setting the type alone leaves Object as it is. Without an object the form is
                // built for entering a new object, and its fields are filled from
                // PredefinedValues.
                this._objType = value;
            }
        }

        /// <summary>
        /// A GenericCollectionBase of AttrDefSpec which has to be ignored if the ObjectLayoutControl generates the layout documents.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), PersistenceMode(PersistenceMode.InnerProperty)]
        public GenericCollectionBase<AttrDefSpec> ExcludedAttributes
        {
            get
            {
                // The collection is created on first access and hooked so that any later change
                // marks the child controls for a rebuild. Excluded attributes are skipped in
                // custom and remaining list expansion and when attribute labels and fields are
                // rendered.
                if (excludedAttributes == null)
                {
                    excludedAttributes = new GenericCollectionBase<AttrDefSpec>();
                    excludedAttributes.CollectionChanged += delegate (object sender, EventArgs e) { this.ChildControlsCreated = false; };
                }
                return excludedAttributes;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// ObjectLayoutControl can parse attribute values containing commas as floating point.
        /// </summary>
        [DefaultValue(false)]
        public bool AcceptCommaAsFloatingPoint
        {
            get { return acceptCommaAsFloatingPoint; }
            set
            {
                // The parsing helper is built with this flag, so a changed value drops the cached
                // helper and AttrValueParsingHelper creates a new one with the new setting on next
                // use.
                if (this.acceptCommaAsFloatingPoint != value) { this.attrValueParsingHelper = null; } // reset the GuiAttrValueParsingHelper here.
                this.acceptCommaAsFloatingPoint = value;
            }
        }

        /// <summary>
        /// Adds a AttrDefSpec and a String to replace the value with - a custom template is used when creating the ObjectLayoutControl
        /// </summary>
        public ObservableDictionary<AttrDefSpec, string> CustomTemplates
        {
            get
            {
                // Created lazily and hooked like ExcludedAttributes. Values are template names;
                // naming a template that is absent from the layout's Templates makes list and item
                // expansion throw ApplicationException.
                if (customTemplates == null)
                {
                    customTemplates = new ObservableDictionary<AttrDefSpec, string>();
                    customTemplates.CollectionChanged += delegate (object sender, EventArgs e) { this.ChildControlsCreated = false; };
                }
                return customTemplates;
            }
        }

        /// <summary>
        /// Adds a AttrDefSpec and a basevalidator to replace a custom template validator
        /// </summary>
        public ObservableDictionary<AttrDefSpec, BaseValidator> CustomValidators
        {
            get
            {
                // The validator instance given here is added to the form as is.
                // CreateAttrLABELElements points its ControlToValidate at the attribute's field,
                // overwrites its ValidationGroup, and uses it in place of the required validator
                // for that attribute.
                if (customValidators == null)
                {
                    customValidators = new ObservableDictionary<AttrDefSpec, BaseValidator>();
                    customValidators.CollectionChanged += delegate (object sender, EventArgs e) { this.ChildControlsCreated = false; };
                }
                return customValidators;
            }
        }

        /// <summary>
        /// A TextBox that represents the attribute "Name" of the given object
        /// </summary>
        public string PredefinedName
        {
            get
            {
                // EnsureChildControls builds the form first, because the text box only exists
                // afterwards. A value set here is lost if a later change to InputWidth,
                // MultiLineHeight or one of the observable collections forces a rebuild, since the
                // rebuild creates new text boxes.
                this.EnsureChildControls();
                return nameTextBox.Text;
            }
            set
            {
                this.EnsureChildControls();
                nameTextBox.Text = value;
            }
        }

        /// <summary>
        /// A TextBox that represents the attribute "Description" of the given object
        /// </summary>
        public string PredefinedDescription
        {
            get
            {
                this.EnsureChildControls();
                return descriptionTextBox.Text;
            }
            set
            {
                // Same rule as PredefinedName: set this after all settings that can trigger a
                // rebuild, or the rebuild replaces the box.
                this.EnsureChildControls();
                descriptionTextBox.Text = value;
            }
        }

        /// <summary>
        /// Adds a AttrDefSpec and a string for a attribute to set the predefinedvalue
        /// </summary>
        public ObservableDictionary<AttrDefSpec, string> PredefinedValues
        {
            get
            {
                // Used only when no Object is set: each field takes its initial text or selection
                // from here, keyed by the attribute's AttrDefSpec. For Bool fields the string must
                // be "true" or "false" to match a list item; for enums it must be one of the enum
                // values.
                if (predefinedValues == null)
                {
                    predefinedValues = new ObservableDictionary<AttrDefSpec, string>();
                    predefinedValues.CollectionChanged += delegate (object sender, EventArgs e) { this.ChildControlsCreated = false; };
                }
                return predefinedValues;
            }
        }

        /// <summary>
        /// When set to TRUE, a text input is rendered for reference value attributes that have no
        /// configured reference value list; otherwise a drop down list is rendered.
        /// The default value is TRUE.
        /// </summary>
        public bool AllowTextInputAtMissingReferenceValueConfig
        {
            get { return allowTextInputAtMissingReferenceValueConfig; }
            set { this.allowTextInputAtMissingReferenceValueConfig = value; }
        }

        #endregion

        #region .ctor

        public ObjectLayoutControl() : base()
        {
            // The repository configuration is looked up once per instance through the base class's
            // Repository property. Its ReferenceValueLists decide which string attributes become
            // drop-down lists.
            this.applicationConfig = RepositoryConfigBase<ApplicationConfig>.Settings[this.Repository];
            this.placeHolders = new Dictionary<string, PlaceHolder>();

            // Building the form in Load recreates the input controls with their stable attr_ IDs
            // on every request. Posted values are therefore loaded into them before button click
            // handlers run, and GetChangedAttributes can read them.
            this.Load += delegate (object sender, EventArgs e) { this.EnsureChildControls(); };
        }

        /// <summary>
        /// Initializes a new instance of the ObjectLayoutControl class with the given parameters.
        /// </summary>
        /// <param name="layoutPath">The location of the layout-xml-file</param>
        /// <param name="pObject">The IObject for showing the particular data</param>
        public ObjectLayoutControl(string layoutPath, IObject pObject) : this()
        {
            /*
                This constructor reads template files from the file system, so the source location of those templates needs to 
                be known. Use this constructor only for templates located in your own web project.

                Use the constructor that accepts an XmlDocument as Layout as argument!
            */
            this.layoutPath = layoutPath;
            // Going through the Object property also sets ObjType. The layout file is read
            // immediately, so a missing or invalid file fails here rather than at rendering.
            this.Object = pObject;
            this.layoutDocument = LoadXmlFile();
        }

        /// <summary>
        /// Initializes a new instance of the ObjectLayoutControl class with the given parameters.
        /// </summary>
        /// <param name="layoutPath">The location of the layout-xml-file</param>
        /// <param name="pObjType">The ObjType for showing the particular data</param>
        public ObjectLayoutControl(string layoutPath, IObjType pObjType) : this()
        {
            /*
                This constructor reads template files from the file system, so the source location of those templates needs to 
                be known. Use this constructor only for templates located in your own web project.

                Use the constructor that accepts an XmlDocument as Layout as argument!
            */
            this.layoutPath = layoutPath;
            // The file is loaded at construction; any load error surfaces from LoadXmlFile as an
            // Exception whose InnerException holds the cause.
            this.ObjType = pObjType;
            this.layoutDocument = LoadXmlFile();
        }

        /// <summary>
        /// Initializes a new instance of the ObjectLayoutControl class with the given parameters.
        /// </summary>
        /// <param name="layoutDocument">The XmlDocument containing the layout</param>
        /// <param name="pObject">The IObject for showing the particular data</param>
        public ObjectLayoutControl(XmlDocument layoutDocument, IObject pObject) : this()
        {
            // The given document is used directly and is changed by CreateChildControls, which
            // replaces AttributeList and TemplateItem elements with their expansions. A document
            // shared with other controls sees these changes.
            this.layoutDocument = layoutDocument;
            this.Object = pObject;
        }

        /// <summary>
        /// Initializes a new instance of the ObjectLayoutControl class with the given parameters.
        /// </summary>
        /// <param name="layoutDocument">The XmlDocument containing the layout</param>
        /// <param name="pObjType">The ObjType for showing the particular data</param>
        public ObjectLayoutControl(XmlDocument layoutDocument, IObjType pObjType) : this()
        {
            this.layoutDocument = layoutDocument;
            this.ObjType = pObjType;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Dictionary for accessing to all placeholders in the LayoutXML
        /// </summary>
        public Dictionary<string, PlaceHolder> PlaceHolders
        {
            get
            {
                // The dictionary is filled while building, so the form is built first.
                this.EnsureChildControls();
                return placeHolders;
            }
        }

        /// <summary>
        /// ObjectLayoutControl can show a description (IAttrDef.Description) of an Attribute as a tooltip.
        /// </summary>
        public bool ShowDescriptionToolTip
        {
            get { return this.showDescriptionToolTip; }
            set { this.showDescriptionToolTip = value; }
        }

        #region Rendering and layout

        protected override void Render(HtmlTextWriter writer)
        {
            // In the designer nothing is rendered, matching CreateChildControls, which leaves the
            // control empty at design time when no object or type is set.
            if (DesignMode) { return; }

            base.Render(writer);
        }

        /// <summary>
        /// During this method all necessary child controls are created to
        /// be able to call RenderContent later.
        /// </summary>
        protected override void CreateChildControls()
        {
            // Clearing first lets this method run again after ChildControlsCreated was reset,
            // without keeping the previous form's controls.
            this.Controls.Clear();

            if (this.Object == null && this.ObjType == null)
            {
                if (this.DesignMode) { return; } // At design time CreateChildControls can be called before the object is (maybe) set. Just return...
                throw new Exception("Object or ObjType has to be set");
            }

            // Validators, the save button and custom validators all use one group. When none was
            // given, the group is "odvc_" followed by the object's Id, or by the type's Id when
            // only a type is set; for example, an object Id of 42 gives "odvc_42". The derived
            // value is stored, so a rebuild keeps it.
            if (string.IsNullOrEmpty(this.ValidationGroup))
            {
                if (this.Object == null) { this.ValidationGroup = "odvc_" + this.ObjType.Id; }
                else { this.ValidationGroup = "odvc_" + this.Object.Id; };
            }

            // Per-build state: these maps and node lists are recreated on each build, so
            // GetChangedAttributes sees the controls of the latest build.
            this.attrControls = new Hashtable();
            this.attrLabels = new Hashtable();
            this.templates = new Dictionary<string, XmlNode>();

            this.attributeListNodes = new List<XmlNode>();
            this.templateItemNodes = new List<XmlNode>();
            this.processedNodes = new List<XmlNode>();

            // Fallback boxes holding the object's name and description. They are not added to the
            // page, but PredefinedName, PredefinedDescription and Save use them when the layout
            // has no Name or Description field; CreateAttrLabel replaces them when it has.
            this.nameTextBox = new TextBox();
            this.descriptionTextBox = new TextBox();

            if (this.Object != null)
            {
                this.nameTextBox.Text = this.Object.Name;
                this.descriptionTextBox.Text = this.Object.Description;
            }

            // The last top-level node is normally the root element. If it has a Layout child, that
            // child is the layout; otherwise the root itself is walked as the layout. Templates
            // children are registered before any expansion starts, whatever their position under
            // the root.
            XmlNode Layout = this.layoutDocument.LastChild;

            foreach (XmlNode xmlnt in this.layoutDocument.LastChild.ChildNodes)
            {
                if (xmlnt.Name == "Templates")
                {
                    ApplyTemplates(xmlnt);
                }
                else if (xmlnt.Name == "Layout")
                {
                    Layout = xmlnt;
                }
            }

            // Collects AttributeList and TemplateItem elements without expanding them yet.
            // Expansion replaces nodes in the tree, so it runs over these lists instead of during
            // the walk.
            PreProcessLayout(Layout);

            // First pass: while usedAttrDefs is unset, "all" and "custom" lists are expanded.
            // "remaining" lists are left for later because they need to know every attribute the
            // rest of the layout uses.
            foreach (XmlNode templateItem in this.attributeListNodes)
            {
                ApplyItemAttributeList(templateItem);
            }
            // TemplateItem elements are expanded after the lists. A TemplateItem nested inside an
            // AttributeList was never collected, because PreProcessLayout does not look inside
            // lists.
            foreach (XmlNode templateItem in this.templateItemNodes)
            {
                ApplyItemTemplateItem(templateItem);
            }

            // Collected after the first expansion, so attributes brought in by expanded lists and
            // items count as used and are left out of "remaining" lists.
            this.usedAttrDefs = new List<IAttrDef>();
            BuildListOfUsedAttributes(Layout);

            // Second pass: only lists not marked processed are retried, which with usedAttrDefs
            // now set means the "remaining" ones. For example, a type with attributes A, B and C
            // plus a layout Field for A yields fields for B and C, unless they are bulk or
            // excluded.
            foreach (XmlNode templateItem in this.attributeListNodes)
            {
                if (!this.processedNodes.Contains(templateItem))
                {
                    ApplyItemAttributeList(templateItem);
                }
            }

            // Everything is placed inside one div. This div is a WebControl, while IterateLayout
            // casts a Field's parent to HtmlGenericControl for the description tooltip, so such a
            // Field must sit inside an HTML element of the layout.
            WebControl parent = new WebControl(HtmlTextWriterTag.Div);
            IterateLayout(Layout, parent);
            this.Controls.Add(parent);
        }

        /// <summary>
        /// Determine all the Attributes that are used in the Layout and put them into a List
        /// </summary>
        /// <param name="xmlNode"></param>
        private void BuildListOfUsedAttributes(XmlNode xmlNode)
        {
            // An attribute reference is either an Attribute element, as inside a custom list, or a
            // Field element with Type="Attribute"; Label elements are not counted. The children of
            // a matched element are not searched.
            if (xmlNode.Name == "Attribute" ||
                (xmlNode.Name == "Field" &&
                 xmlNode.Attributes["Type"] != null &&
                 xmlNode.Attributes["Type"].Value == "Attribute"))
            {
                if (xmlNode.Attributes["DeclTypeName"] != null && xmlNode.Attributes["Name"] != null)
                {
                    // Both names are resolved through the repository. The resulting IAttrDef is
                    // what "remaining" expansion compares, with Contains, against the definitions
                    // of ObjType.
                    IAttrDef pAttrDef = this.Repository.GetObjTypeByName(xmlNode.Attributes["DeclTypeName"].Value).GetAttrDefByName(xmlNode.Attributes["Name"].Value);
                    this.usedAttrDefs.Add(pAttrDef);
                }
            }
            else if (xmlNode.HasChildNodes)
            {
                foreach (XmlNode childNode in xmlNode.ChildNodes)
                {
                    BuildListOfUsedAttributes(childNode);
                }
            }
        }

        /// <summary>
        /// Return a default xml document from the layoutPath string
        /// </summary>
        XmlDocument LoadXmlFile()
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the layout file are not
            // fetched while loading.
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.Load(this.layoutPath);
            }
            catch (Exception ex)
            {
                // Any load or parse error is rethrown with the original exception as
                // InnerException.
                throw new Exception("ObjectLayoutControl can't access XmlLayout. ", ex);
            }
            return xmlDoc;
        }

        #endregion

        #endregion

        #region Private Methods

        #region Properties

        protected virtual IGuiAttrValueParsingHelper AttrValueParsingHelper
        {
            get
            {
                // Built on first use with the current AcceptCommaAsFloatingPoint value, and reused
                // for all parsing and rendering until that property changes.
                if (this.attrValueParsingHelper == null) { this.attrValueParsingHelper = new GuiAttrValueParsingHelper(this.AcceptCommaAsFloatingPoint); }
                return this.attrValueParsingHelper;
            }
        }

        #endregion

        #region Create elements of Template

        /// <summary>
        /// Takes the Templates from the Layout and read them into a dictionary
        /// </summary>
        /// <param name="Template"></param>
        private void ApplyTemplates(XmlNode Template)
        {
            // Each Template child is stored under its Name attribute, and a duplicate name makes
            // Dictionary.Add throw. The loop stops at the first child that is not a Template
            // element, so templates after it are not registered.
            foreach (XmlNode child in Template.ChildNodes)
            {
                if (child.Name != "Template") { return; }
                this.templates.Add(child.Attributes["Name"].Value, child);
            }
        }

        #endregion

        #region iterate through all elements

        /// <summary>
        /// Returns the elements in the Layout that we have to work with
        /// </summary>
        /// <param name="Layout"></param>
        private void PreProcessLayout(XmlNode Layout)
        {
            // Collection stops at AttributeList and TemplateItem elements; their children are not
            // searched.
            if (Layout.Name == "AttributeList")
            {
                this.attributeListNodes.Add(Layout);
            }
            else if (Layout.Name == "TemplateItem")
            {
                this.templateItemNodes.Add(Layout);
            }
            else
            {
                foreach (XmlNode subNode in Layout.ChildNodes)
                {
                    PreProcessLayout(subNode);
                }
            }
        }

        #endregion

        #region TemplateItems

        /// <summary>
        /// Expands an AttributeList element into the elements of its template
        /// </summary>
        /// <param name="TemplateItem"></param>
        private void ApplyItemAttributeList(XmlNode TemplateItem)
        {
            // The Template and Type attributes must both be present, since their values are read
            // without a null check. An unknown template name leaves the element unexpanded and
            // unprocessed: the second pass retries it, and IterateLayout later outputs it like any
            // other element.
            if (!this.templates.ContainsKey(TemplateItem.Attributes["Template"].Value)) { return; }

            string type = TemplateItem.Attributes["Type"].Value;
            string template = TemplateItem.Attributes["Template"].Value;

            // Any Type other than "all", "custom" or "remaining" is treated as "all".
            if (!new List<string>(new string[] { "all", "custom", "remaining" }).Contains(type)) { type = "all"; }

            // "all": every attribute definition of ObjType gets a copy of the template's children
            // converted to refer to that attribute. Exclusions are not applied here but later,
            // when IterateLayout skips excluded labels and fields.
            if (type == "all" && this.usedAttrDefs == null)
            {
                // An element named "null" groups the copies, so the list element can be swapped
                // for a single node. It stays in the layout and IterateLayout outputs it as an
                // element with that tag name.
                XmlNode container = this.layoutDocument.CreateElement("null");

                foreach (IAttrDef pAttrDef in this.ObjType.GetAttrDefs(true))
                {
                    string usedTemplate = template;

                    // A CustomTemplates entry for the attribute picks another template by name.
                    // That template must be registered, or ApplicationException is thrown.
                    if (this.CustomTemplates.ContainsKey(new AttrDefSpec(pAttrDef)))
                    {
                        usedTemplate = this.customTemplates[new AttrDefSpec(pAttrDef)];
                        if (!this.templates.ContainsKey(usedTemplate)) { throw new ApplicationException(string.Format("ObjectLayoutControl can't access CustomTemplate {0} (Attribute: {1})", usedTemplate, pAttrDef.Name)); }
                    }

                    XmlNode child = this.layoutDocument.CreateElement("null");
                    // Template children copied here must all be elements, since each one is cast
                    // to XmlElement.
                    foreach (XmlElement childXmlt in this.templates[usedTemplate].ChildNodes)
                    {
                        XmlElement childXmltClone = (XmlElement)childXmlt.Clone();
                        child.AppendChild(childXmltClone);
                    }
                    // Turns the copied Label, Text and Field elements into ones carrying this
                    // attribute's DeclTypeName and Name. No text key and no extra item attributes
                    // apply to whole lists.
                    this.ReplaceElementsOfConfig(child, pAttrDef, null, null, null, null);

                    container.AppendChild(child);
                }
                // Marking the element processed keeps the second pass from expanding it again.
                this.processedNodes.Add(TemplateItem);

                // Swapping the list element for the container puts the expanded elements where the
                // list stood, so IterateLayout renders them in place.
                if (TemplateItem.ParentNode != null)
                {
                    TemplateItem.ParentNode.ReplaceChild(container, TemplateItem);
                }
            }

            // "custom": only the list's Attribute children are expanded, in document order, each
            // looked up by its DeclTypeName and Name. Their other attributes, such as Required or
            // Width, are passed on to the generated elements.
            if (type == "custom" && this.usedAttrDefs == null)
            {
                XmlNode container = this.layoutDocument.CreateElement("null");

                foreach (XmlNode addXmlNodet in TemplateItem.SelectNodes("Attribute"))
                {
                    string usedTemplate = template;

                    XmlNode child = this.layoutDocument.CreateElement("null");

                    // Attribute children without DeclTypeName or Name cannot be looked up; both
                    // values are read without a null check.
                    IAttrDef pAttrDef = this.Repository.GetObjTypeByName(addXmlNodet.Attributes["DeclTypeName"].Value).GetAttrDefByName(addXmlNodet.Attributes["Name"].Value);

                    if (this.CustomTemplates.ContainsKey(new AttrDefSpec(pAttrDef)))
                    {
                        usedTemplate = this.customTemplates[new AttrDefSpec(pAttrDef)];
                        if (!this.templates.ContainsKey(usedTemplate)) { throw new ApplicationException(string.Format("ObjectLayoutControl can't access CustomTemplate {0} (Attribute: {1})", usedTemplate, pAttrDef.Name)); }
                    }

                    foreach (XmlElement childXmlt in this.templates[usedTemplate].ChildNodes)
                    {
                        XmlElement childXmltClone = (XmlElement)childXmlt.Clone();
                        child.AppendChild(childXmltClone);
                    }

                    // For an excluded attribute the template copy is kept but not converted. Its
                    // Label and Field elements therefore have no Type, and IterateLayout outputs
                    // nothing for them, while a Text element of the template still renders its own
                    // text.
                    if (!this.ExcludedAttributes.Contains(new AttrDefSpec(pAttrDef)))
                    {
                        // TextKey and, if present, TextDefault become the Key and Default of every
                        // generated element; a Text element uses them to look up its caption.
                        if (addXmlNodet.Attributes["TextKey"] != null)
                        {
                            if (addXmlNodet.Attributes["TextDefault"] != null)
                            {
                                this.ReplaceElementsOfConfig(child, pAttrDef, null, addXmlNodet.Attributes["TextKey"].Value, addXmlNodet.Attributes["TextDefault"].Value, addXmlNodet.Attributes);
                            }
                            else
                            {
                                this.ReplaceElementsOfConfig(child, pAttrDef, null, addXmlNodet.Attributes["TextKey"].Value, null, addXmlNodet.Attributes);
                            }
                        }
                        else
                        {
                            this.ReplaceElementsOfConfig(child, pAttrDef, null, null, null, addXmlNodet.Attributes);
                        }
                    }

                    container.AppendChild(child);
                }
                this.processedNodes.Add(TemplateItem);

                if (TemplateItem.ParentNode != null)
                {
                    TemplateItem.ParentNode.ReplaceChild(container, TemplateItem);
                }
            }
            else if (type == "remaining" && this.usedAttrDefs != null)
            {
                // "remaining": runs only in the second pass. Bulk attributes, attributes used
                // elsewhere in the layout and excluded attributes are skipped; every other
                // attribute of ObjType gets its own converted copy of the template.
                XmlNode container = this.layoutDocument.CreateElement("null");

                foreach (IAttrDef pAttrDef in this.ObjType.GetAttrDefs(true))
                {
                    if (pAttrDef.StorageType == AttrStorageType.Bulk || this.usedAttrDefs.Contains(pAttrDef) || this.ExcludedAttributes.Contains(new AttrDefSpec(pAttrDef))) { continue; }

                    string usedTemplate = template;

                    if (this.CustomTemplates.ContainsKey(new AttrDefSpec(pAttrDef)))
                    {
                        usedTemplate = this.customTemplates[new AttrDefSpec(pAttrDef)];
                        if (!this.templates.ContainsKey(usedTemplate)) { throw new ApplicationException(string.Format("ObjectLayoutControl can't access CustomTemplate {0} (Attribute: {1})", usedTemplate, pAttrDef.Name)); }
                    }

                    XmlNode child = this.layoutDocument.CreateElement("null");
                    foreach (XmlElement childXmlt in this.templates[usedTemplate].ChildNodes)
                    {
                        XmlElement childXmltClone = (XmlElement)childXmlt.Clone();
                        child.AppendChild(childXmltClone);
                    }
                    this.ReplaceElementsOfConfig(child, pAttrDef, null, null, null, null);

                    container.AppendChild(child);
                }
                this.processedNodes.Add(TemplateItem);

                if (TemplateItem.ParentNode != null)
                {
                    TemplateItem.ParentNode.ReplaceChild(container, TemplateItem);
                }
            }
        }

        /// <summary>
        /// Expands a TemplateItem element into the elements of its template
        /// </summary>
        /// <param name="TemplateItem"></param>
        private void ApplyItemTemplateItem(XmlNode TemplateItem)
        {
            // As with lists, an unknown template leaves the item in the layout untouched.
            if (!this.templates.ContainsKey(TemplateItem.Attributes["Template"].Value)) { return; }

            XmlNode container = this.layoutDocument.CreateElement("null");
            XmlElement child = this.layoutDocument.CreateElement("null");

            string type = TemplateItem.Attributes["Type"].Value;
            string template = TemplateItem.Attributes["Template"].Value;

            // Type "Attribute" binds the template to one attribute definition. Any other Type
            // names a built-in property such as Name or CreatedOn and is written as the Type of
            // the generated elements.
            if (type == "Attribute")
            {
                IAttrDef pAttrDef = this.Repository.GetObjTypeByName(TemplateItem.Attributes["DeclTypeName"].Value).GetAttrDefByName(TemplateItem.Attributes["Name"].Value);

                if (this.CustomTemplates.ContainsKey(new AttrDefSpec(pAttrDef)))
                {
                    template = this.customTemplates[new AttrDefSpec(pAttrDef)];
                    if (!this.templates.ContainsKey(template)) { throw new ApplicationException(string.Format("ObjectLayoutControl can't access CustomTemplate {0} (Attribute: {1})", template, pAttrDef.Name)); }
                }

                // Clones leave the template definition unchanged, so one template can serve any
                // number of items.
                foreach (XmlNode templateChild in this.templates[template].ChildNodes)
                {
                    child.AppendChild(templateChild.Clone());
                }

                // An excluded attribute keeps the unconverted copy, with the same effect as in
                // custom lists.
                if (!this.ExcludedAttributes.Contains(new AttrDefSpec(pAttrDef)))
                {
                    if (TemplateItem.Attributes["TextKey"] != null)
                    {
                        if (TemplateItem.Attributes["TextDefault"] != null)
                        {
                            this.ReplaceElementsOfConfig(child, pAttrDef, null, TemplateItem.Attributes["TextKey"].Value, TemplateItem.Attributes["TextDefault"].Value, TemplateItem.Attributes);
                        }
                        else
                        {
                            this.ReplaceElementsOfConfig(child, pAttrDef, null, TemplateItem.Attributes["TextKey"].Value, null, TemplateItem.Attributes);
                        }
                    }
                    else
                    {
                        this.ReplaceElementsOfConfig(child, pAttrDef, null, null, null, TemplateItem.Attributes);
                    }
                }

                this.processedNodes.Add(TemplateItem);
            }
            else
            {
                foreach (XmlNode templateChild in this.templates[template].ChildNodes)
                {
                    child.AppendChild(templateChild.Clone());
                }

                // Built-in items pass no attribute definition, so each generated element gets the
                // item's Type. For example, Type="CreatedOn" turns the template's Field into a
                // display-only creation date.
                this.ReplaceElementsOfConfig(child, null, type, null, null, TemplateItem.Attributes);
            }

            // The empty container is swapped in first and the converted copy appended afterwards;
            // the resulting document is the same as appending first.
            if (TemplateItem.ParentNode != null)
            {
                TemplateItem.ParentNode.ReplaceChild(container, TemplateItem);
            }

            container.AppendChild(child);
        }

        /// <summary>
        /// Translates the templateries to fields, attributes and text
        /// </summary>
        /// <param name="inNode"></param>
        /// <param name="inIAttrDef"></param>
        /// <param name="inString"></param>
        /// <param name="inString_2"></param>
        /// <param name="inString_3"></param>
        /// <param name="XmlAttributeCollection"></param>
        private void ReplaceElementsOfConfig(XmlNode inNode, IAttrDef inIAttrDef, String inString, String inString_2, String inString_3, XmlAttributeCollection XmlAttributeCollection)
        {
            // Replaces each Label, Text and Field element among the direct children with a new
            // element of the same name. Other elements are searched recursively, so template
            // wrappers such as table cells stay in place around the converted elements.
            foreach (XmlNode elementNode in inNode.ChildNodes)
            {
                XmlElement content = null;

                if (elementNode.Name == "Label")
                {
                    content = this.layoutDocument.CreateElement("Label");
                }
                else if (elementNode.Name == "Text")
                {
                    content = this.layoutDocument.CreateElement("Text");
                }
                else if (elementNode.Name == "Field")
                {
                    content = this.layoutDocument.CreateElement("Field");
                }

                // The new element starts empty: attributes written on the template's own Label,
                // Text or Field are dropped, and only the values set below remain.
                if (content != null)
                {
                    if (inString_2 != null)
                    {
                        content.SetAttribute("Key", inString_2);
                    }
                    if (inString_3 != null)
                    {
                        content.SetAttribute("Default", inString_3);
                    }

                    // An attribute definition wins over a built-in Type. For example, for
                    // attribute Weight declared on type Part, a template Field becomes Field
                    // Type="Attribute" DeclTypeName="Part" Name="Weight"
                    // data-attrDefName="Weight".
                    if (inIAttrDef != null)
                    {
                        content.SetAttribute("Type", "Attribute");
                        content.SetAttribute("DeclTypeName", inIAttrDef.ObjType.Name);
                        content.SetAttribute("Name", inIAttrDef.Name);
                        content.SetAttribute("data-attrDefName", inIAttrDef.Name);
                    }
                    else if (inString != null)
                    {
                        content.SetAttribute("Type", inString);
                    }

                    // Item attributes other than Type, DeclTypeName and Name are copied onto each
                    // generated element. A Required="true" on an Attribute element thus reaches
                    // both the Label, for the asterisk, and the Field, for the validator.
                    // Template, TextKey and similar attributes are copied too, and ApplyAttributes
                    // filters some of them out later.
                    if (XmlAttributeCollection != null)
                    {
                        foreach (XmlAttribute xmlAttr in XmlAttributeCollection)
                        {
                            if (xmlAttr.Name != "Type" && xmlAttr.Name != "DeclTypeName" && xmlAttr.Name != "Name")
                            {
                                content.SetAttribute(xmlAttr.Name, xmlAttr.Value);
                            }
                        }
                    }

                    // Replacing the child in place keeps its position among its siblings.
                    inNode.ReplaceChild(content, elementNode);
                }
                else
                {
                    this.ReplaceElementsOfConfig(elementNode, inIAttrDef, inString, inString_2, inString_3, XmlAttributeCollection);
                }
            }
        }
        #endregion

        #region Create PlaceHolder

        /// <summary>
        /// Turns the given layout node into controls of the current control
        /// </summary>
        /// <param name="Placehold"></param>
        /// <param name="currentObject"></param>
        private void IterateLayout(XmlNode Placehold, Control currentObject)
        {
            // Only these element names have a meaning of their own; every other node is passed
            // through as HTML.
            List<string> allowedNames = new List<string>((new string[] { "Layout", "Label", "Field", "Text", "Button", "PlaceHolder" }));

            if (allowedNames.Contains(Placehold.Name))
            {
                string type = Placehold.Name;

                switch (type)
                {
                    case "Layout":
                        // A nested Layout element adds no control of its own; its children go into
                        // the current parent.
                        if (Placehold.HasChildNodes)
                        {
                            foreach (XmlNode childNode in Placehold.ChildNodes)
                            {
                                IterateLayout(childNode, currentObject);
                            }
                        }
                        break;
                    case "Label":
                        // Attribute labels show the attribute's display name; other labels show
                        // the caption of a built-in property. This exclusion check is what hides
                        // excluded attributes expanded from "all" lists.
                        if (Placehold.Attributes["Type"] != null && Placehold.Attributes["Type"].Value == "Attribute")
                        {
                            AttrDefSpec labelAttrDefSpec = new AttrDefSpec(this.Repository.GetObjTypeByName(Placehold.Attributes["DeclTypeName"].Value).GetAttrDefByName(Placehold.Attributes["Name"].Value));

                            if (this.ExcludedAttributes.Contains(labelAttrDefSpec)) { break; } // ignore

                            CreateAttrLABEL(Placehold, currentObject);
                        }
                        else
                        {
                            CreateInfoLABEL(Placehold, currentObject);
                        }
                        break;
                    case "Text":
                        // Text elements become resource-based captions through CreateLABEL,
                        // whatever their Type.
                        CreateLABEL(Placehold, currentObject);
                        break;
                    case "Field":
                        // A Field without a Type attribute produces no control.
                        if (Placehold.Attributes["Type"] != null)
                        {
                            if (Placehold.Attributes["Type"].Value == "Attribute")
                            {
                                IAttrDef pAttrDef = this.Repository.GetObjTypeByName(Placehold.Attributes["DeclTypeName"].Value).GetAttrDefByName(Placehold.Attributes["Name"].Value);
                                AttrDefSpec attrDefSpec = new AttrDefSpec(pAttrDef);

                                if (this.ExcludedAttributes.Contains(attrDefSpec)) { break; } // ignore

                                CreateAttrLABELElements(Placehold, currentObject);
                                // The tooltip goes on the enclosing HTML element rather than on
                                // the field, and only in edit mode.
                                if (this.ShowDescriptionToolTip && !this.ReadOnly) { ((System.Web.UI.HtmlControls.HtmlGenericControl)currentObject).Attributes.Add("title", ModelUtils.GetDescription(pAttrDef)); }
                            }
                            else
                            {
                                // Any other Type is a built-in property such as Name, Description
                                // or ChangedOnBy.
                                CreateAttrLabel(Placehold, currentObject);
                            }
                        }
                        break;
                    case "Button":
                        CreateButton(Placehold, currentObject);
                        break;
                    case "PlaceHolder":
                        this.CreatePlaceholder(Placehold, currentObject);
                        break;
                }
            }
            else if (Placehold.NodeType != XmlNodeType.Text &&
                     Placehold.NodeType != XmlNodeType.Comment &&
                     Placehold.InnerXml != "")
            {
                // Non-empty elements of any other name, including the "null" containers from
                // expansion, become generic HTML elements with the same tag and attributes, and
                // their children are walked into them.
                HtmlGenericControl reference = new HtmlGenericControl(Placehold.Name);

                foreach (XmlAttribute att in Placehold.Attributes)
                {
                    reference.Attributes.Add(att.Name, att.Value);
                }
                currentObject.Controls.Add(reference);

                if (Placehold.HasChildNodes)
                {
                    foreach (XmlNode childelem in Placehold.ChildNodes)
                    {
                        IterateLayout(childelem, reference);
                    }
                }
            }
            else
            {
                // Text, comments and empty elements are emitted as their XML markup; for example,
                // an empty br element becomes the literal text of that tag. Text nodes keep their
                // escaped form.
                LiteralControl reference = new LiteralControl(Placehold.OuterXml);
                currentObject.Controls.Add(reference);
            }
        }

        /// <summary>
        /// Creates a Placeholder and adds it to the dictionary of Placeholders
        /// </summary>
        /// <param name="PlacehoderElement"></param>
        /// <param name="currentObject"></param>
        private void CreatePlaceholder(XmlNode PlacehoderElement, Control currentObject)
        {
            PlaceHolder wc = new PlaceHolder();
            // The indexer overwrites, so two PlaceHolder elements with the same Name leave only
            // the later one in the dictionary, although both are added to the page. A missing Name
            // attribute throws.
            this.placeHolders[PlacehoderElement.Attributes["Name"].Value] = wc;
            currentObject.Controls.Add(wc);
        }
        #endregion

        #region Create the Config Label

        /// <summary>
        /// Creates the field for a built-in property (Name, Description, CreatedOn, ...)
        /// </summary>
        /// <param name="templateAttributeLabel"></param>
        /// <param name="currentObject"></param>
        private void CreateAttrLabel(XmlNode templateAttributeLabel, Control currentObject)
        {
            if (templateAttributeLabel.Attributes["Type"] == null) { return; }

            // ReadOnly and Required are compared with "true" ignoring case. InputMode is parsed
            // ignoring case as a TextBoxMode name; for example, "password" gives
            // TextBoxMode.Password.
            bool readOnly = XmlUtils.GetOptionalAttribute<bool>((XmlElement)templateAttributeLabel, "ReadOnly", x => String.Equals(x, "true", StringComparison.OrdinalIgnoreCase), false);
            bool required = XmlUtils.GetOptionalAttribute<bool>((XmlElement)templateAttributeLabel, "Required", x => String.Equals(x, "true", StringComparison.OrdinalIgnoreCase), false);
            TextBoxMode inputMode = XmlUtils.GetOptionalAttribute<TextBoxMode>((XmlElement)templateAttributeLabel, "InputMode", x => (TextBoxMode)System.Enum.Parse(typeof(TextBoxMode), x, true), TextBoxMode.SingleLine);

            // if the control is not readonly -> add a requiredfieldvalidator if attribute is required
            if (required && !this.ReadOnly && !readOnly)
            {
                // The validator targets the ID given to the box below, "field_" plus the Type, for
                // example "field_Name". BuiltinPropertyTexts supplies its display name, and a Type
                // missing from that map throws KeyNotFoundException.
                RequiredFieldValidator rfv = this.CreateRequiredFieldValidator("field_" + templateAttributeLabel.Attributes["Type"].Value, this.BuiltinPropertyTexts[templateAttributeLabel.Attributes["Type"].Value]);
                currentObject.Controls.Add(rfv);
            }

            if (templateAttributeLabel.Attributes["Type"].Value == "Name")
            {
                // The new box replaces the fallback created in CreateChildControls, so Save and
                // PredefinedName now read this one. It is built even in read-only mode, when it is
                // not added to the page.
                this.nameTextBox = new IceNetTextBox();
                this.nameTextBox.TextMode = inputMode;
                this.AddAttrType(this.nameTextBox, "string");
                this.nameTextBox.Text = this.GetBuiltinPropertyValue(this.Object, "Name", null);
                this.nameTextBox.ID = "field_" + templateAttributeLabel.Attributes["Type"].Value;

                // ApplyLayout runs after TextMode is set, so a multi-line Name box gets
                // MultiLineHeight.
                ApplyLayout(this.nameTextBox, templateAttributeLabel);

                if (!this.ReadOnly && !readOnly)
                {
                    currentObject.Controls.Add(this.nameTextBox);
                }
            }
            else if (templateAttributeLabel.Attributes["Type"].Value == "Description")
            {
                // Description defaults to a multi-line box unless InputMode says otherwise.
                inputMode = XmlUtils.GetOptionalAttribute<TextBoxMode>((XmlElement)templateAttributeLabel, "InputMode", x => (TextBoxMode)System.Enum.Parse(typeof(TextBoxMode), x, true), System.Web.UI.WebControls.TextBoxMode.MultiLine);

                this.descriptionTextBox = new IceNetTextBox(System.Web.UI.WebControls.TextBoxMode.MultiLine);
                this.descriptionTextBox.TextMode = inputMode;
                this.AddAttrType(this.descriptionTextBox, "string");
                this.descriptionTextBox.Text = this.GetBuiltinPropertyValue(this.Object, "Description", null);

                this.ApplyLayout(this.descriptionTextBox, templateAttributeLabel);

                this.descriptionTextBox.ID = "field_" + templateAttributeLabel.Attributes["Type"].Value;

                if (!this.ReadOnly && !readOnly)
                {
                    currentObject.Controls.Add(this.descriptionTextBox);
                }
            }
            else
            {
                // Other built-in properties are always display-only. The Format attribute only
                // matters for date values and defaults to "g", the general date with short time
                // pattern.
                Label additionalInputElement = new IceNetLabel();

                string format = "g";

                if (templateAttributeLabel.Attributes["Format"] != null)
                {
                    format = templateAttributeLabel.Attributes["Format"].Value;
                }

                // GetBuiltinPropertyValue throws ApplicationException for a Type that is not one
                // of its known property names.
                additionalInputElement.Text = this.GetBuiltinPropertyValue(this.Object, templateAttributeLabel.Attributes["Type"].Value, format);

                currentObject.Controls.Add(additionalInputElement);
            }

            // In read-only mode, Name and Description are shown instead of the boxes that were not
            // added, and the boxes are still marked ReadOnly.
            if (this.ReadOnly || readOnly)
            {
                if (templateAttributeLabel.Attributes["Type"].Value == "Name")
                {
                    Label readOnlytb = new IceNetLabel();

                    if (inputMode == TextBoxMode.Password)
                    {
                        // A password-mode name is masked with a fixed number of asterisks, so
                        // neither the value nor its length is shown.
                        readOnlytb.Text = "******";
                    }
                    else
                    {
                        readOnlytb.Text = Html(this.GetBuiltinPropertyValue(this.Object, "Name", null));
                    }
                    this.AddAttrType(readOnlytb, "string");
                    this.nameTextBox.ReadOnly = true;
                    currentObject.Controls.Add(readOnlytb);
                }
                else if (templateAttributeLabel.Attributes["Type"].Value == "Description")
                {
                    // Description is shown in a disabled multi-line box, which keeps line breaks
                    // visible; resizing is switched off because the box cannot be edited.
                    TextBox readOnlytb = new IceNetTextBox(System.Web.UI.WebControls.TextBoxMode.MultiLine);
                    this.AddAttrType(readOnlytb, "string");
                    readOnlytb.Enabled = false;
                    readOnlytb.Style["resize"] = "none";

                    ApplyLayout(readOnlytb, templateAttributeLabel);

                    readOnlytb.Text = this.GetBuiltinPropertyValue(this.Object, "Description", null);

                    this.descriptionTextBox.ReadOnly = true;

                    currentObject.Controls.Add(readOnlytb);
                }
            }
        }

        /// <summary>
        /// Creates a label for a built-in property with a * if it is a mandatory field
        /// </summary>
        /// <param name="templateAttributeLabel"></param>
        /// <param name="currentObject"></param>
        private void CreateInfoLABEL(XmlNode templateAttributeLabel, Control currentObject)
        {
            if (templateAttributeLabel.Attributes["Type"] != null)
            {
                Label tempLabel = new IceNetLabel();
                // The caption comes from BuiltinPropertyTexts, so an unknown Type throws
                // KeyNotFoundException.
                tempLabel.Text = this.BuiltinPropertyTexts[templateAttributeLabel.Attributes["Type"].Value];
                currentObject.Controls.Add(tempLabel);

                // The red asterisk appears only for the exact text Required="true" and only in
                // edit mode; unlike the field's Required, casing matters here.
                if (templateAttributeLabel.Attributes["Required"] != null && !this.ReadOnly && templateAttributeLabel.Attributes["Required"].Value == "true")
                {
                    Label tempLABEL = new IceNetLabel();
                    tempLABEL.Text = "*";
                    tempLABEL.Style["margin-left"] = "2pt";
                    tempLABEL.ForeColor = Color.Red;
                    currentObject.Controls.Add(tempLABEL);
                }
            }
        }

        #endregion

        #region Create PREDEFINED Label

        /// <summary>
        /// Creates the input control (or the read-only label) for an attribute
        /// </summary>
        /// <param name="templateAttributeLabel"></param>
        /// <param name="currentObject"></param>
        private void CreateAttrLABELElements(XmlNode templateAttributeLabel, Control currentObject)
        {
            if (templateAttributeLabel.Attributes["DeclTypeName"] == null || templateAttributeLabel.Attributes["Name"] == null) { return; }

            IAttrDef pAttrDef = this.Repository.GetObjTypeByName(templateAttributeLabel.Attributes["DeclTypeName"].Value).GetAttrDefByName(templateAttributeLabel.Attributes["Name"].Value);
            // Controls are keyed by the attribute definition's Id, the same key
            // GetChangedAttributes and GetCustomValidator use to find them again.
            string updateAttrId = pAttrDef.Id;

            // An attribute that has already been rendered is skipped
            if (this.attrControls.ContainsKey(updateAttrId)) { return; }

            // Parsed the same way as for built-in fields; InputMode defaults to a single line.
            bool readOnly = XmlUtils.GetOptionalAttribute<bool>((XmlElement)templateAttributeLabel, "ReadOnly", x => String.Equals(x, "true", StringComparison.OrdinalIgnoreCase), false);
            bool required = XmlUtils.GetOptionalAttribute<bool>((XmlElement)templateAttributeLabel, "Required", x => String.Equals(x, "true", StringComparison.OrdinalIgnoreCase), false);
            TextBoxMode inputMode = XmlUtils.GetOptionalAttribute<TextBoxMode>((XmlElement)templateAttributeLabel, "InputMode", x => (TextBoxMode)System.Enum.Parse(typeof(TextBoxMode), x, true), System.Web.UI.WebControls.TextBoxMode.SingleLine);

            // If the user has defined the same attribute multiple times we will throw an exception because we cannot handle this properly
            if (this.attrControls.ContainsKey(updateAttrId))
            {
                throw new System.ApplicationException(string.Format("Attributes cannot be added more than once. Attribute [DeclTypeName={0}|Name={1}]", pAttrDef.ObjType.Name, pAttrDef.Name));
            }

            // Editable fields are built only when neither the whole control nor this field is
            // read-only; otherwise a label with the formatted value is shown.
            if (!this.ReadOnly && !readOnly)
            {
                // add the validator if we have one defined
                BaseValidator reference = null;
                AttrDefSpec attrDefSpec = new AttrDefSpec(pAttrDef);

                // A custom validator takes precedence over Required, so a field with both gets
                // only the custom one.
                if (this.CustomValidators.ContainsKey(attrDefSpec))
                {
                    reference = customValidators[attrDefSpec];
                    reference.ControlToValidate = "attr_" + pAttrDef.Id;

                    // set the current validation group
                    reference.ValidationGroup = this.ValidationGroup;
                }
                else if (required)
                {
                    // Bool fields use a custom validator because the "?" entry has a non-empty
                    // value that a RequiredFieldValidator would accept.
                    if (pAttrDef.AttrType.ValueType == AttrValueType.Bool)
                    {
                        reference = this.CreateRequiredFieldBoolValidator("attr_" + pAttrDef.Id, ModelUtils.GetDisplayName(pAttrDef));
                    }
                    else
                    {
                        reference = this.CreateRequiredFieldValidator("attr_" + pAttrDef.Id, ModelUtils.GetDisplayName(pAttrDef));
                    }
                }

                // Validators are added before the field, so their messages render ahead of the
                // input; they find the field by its "attr_" ID at validation time.
                if (reference != null) { currentObject.Controls.Add(reference); }


                // draw the field
                switch (pAttrDef.AttrType.ValueType)
                {
                    case AttrValueType.Bool:
                        DropDownList tempDropDownListBOOL = new IceNetDropDownList();
                        this.AddAttrType(tempDropDownListBOOL, "bool");
                        bool val_BOOL = false;

                        // not_set is true only for an existing object that has no value for this
                        // attribute; a new object (Object null) leaves it false.
                        bool not_set = (this.Object != null) && (!this.Object.TryGetAttrValue(pAttrDef, out val_BOOL));

                        // The "?" entry, whose text and value are both "?", is offered only for
                        // optional attributes without a value. For example, an unset optional flag
                        // gets ?, Yes, No with "?" selected as the first item, while a required
                        // one gets only Yes and No.
                        if (!required)
                        {
                            if (not_set || (this.Object == null))
                            {
                                tempDropDownListBOOL.Items.Add(new ListItem("?"));
                            }
                        }

                        tempDropDownListBOOL.Items.Add(new ListItem(IceNetTexts.Yes, "true"));
                        tempDropDownListBOOL.Items.Add(new ListItem(IceNetTexts.No, "false"));

                        // Existing objects select their stored value; new objects take the
                        // predefined value, which must be "true" or "false" to match an item.
                        if (this.Object != null)
                        {
                            if (!not_set) { tempDropDownListBOOL.SelectedValue = val_BOOL ? "true" : "false"; }
                        }
                        else
                        {
                            if (this.PredefinedValues.ContainsKey(new AttrDefSpec(pAttrDef))) { tempDropDownListBOOL.SelectedValue = this.PredefinedValues[new AttrDefSpec(pAttrDef)]; }
                        }

                        this.ApplyLayout(tempDropDownListBOOL, templateAttributeLabel);

                        tempDropDownListBOOL.ID = "attr_" + pAttrDef.Id;
                        tempDropDownListBOOL.Attributes.Add("data-attrDefName", pAttrDef.Name);


                        // Registration in attrControls is what makes the value readable by
                        // GetChangedAttributes; a control that is not registered is never saved.
                        this.attrControls.Add(updateAttrId, tempDropDownListBOOL);
                        currentObject.Controls.Add(tempDropDownListBOOL);
                        this.ApplyAttributes(tempDropDownListBOOL, templateAttributeLabel);
                        break;
                    case AttrValueType.Integer:
                        TextBox tempTextBoxInteger = new IceNetTextBox();
                        tempTextBoxInteger.TextMode = inputMode;
                        this.AddAttrType(tempTextBoxInteger, "integer");
                        this.ApplyLayout(tempTextBoxInteger, templateAttributeLabel);
                        // Alignment is written only when the obsolete AlignNumbers is set;
                        // otherwise CSS decides.
                        AlignNumbersText(tempTextBoxInteger);


                        if (this.Object != null)
                        {
                            // The stored number is rendered by the parsing helper, or as "" when
                            // the object has no value.
                            tempTextBoxInteger.Text = this.RenderValueModel2UI(pAttrDef);
                        }
                        else
                        {
                            if (this.PredefinedValues.ContainsKey(new AttrDefSpec(pAttrDef))) { tempTextBoxInteger.Text = this.PredefinedValues[new AttrDefSpec(pAttrDef)]; }
                        }


                        tempTextBoxInteger.ID = "attr_" + pAttrDef.Id;
                        tempTextBoxInteger.Attributes.Add("data-attrDefName", pAttrDef.Name);

                        this.attrControls.Add(updateAttrId, tempTextBoxInteger);
                        currentObject.Controls.Add(tempTextBoxInteger);

                        // The unit of measure is shown as a separate label after the box.
                        if (this.ShowUnits)
                        {
                            Label LABEL = new IceNetLabel();
                            LABEL.Text = pAttrDef.AttrType.Uom;
                            LABEL.Attributes.Add("style", "margin-left: 4pt; ");
                            currentObject.Controls.Add(LABEL);
                            this.ApplyAttributes(LABEL, templateAttributeLabel);
                        }

                        // GetCustomValidator casts attrControls[Id] to TextBox, so it must run
                        // after the box was registered above.
                        CustomValidator tempValidator_Integer = this.GetCustomValidator(tempTextBoxInteger, pAttrDef);
                        currentObject.Controls.Add(tempValidator_Integer);

                        this.ApplyAttributes(tempTextBoxInteger, templateAttributeLabel);
                        break;
                    case AttrValueType.DateTime:
                        TextBox tempTextBoxDateTime = new IceNetTextBox();
                        tempTextBoxDateTime.TextMode = inputMode;

                        this.AddAttrType(tempTextBoxDateTime, "datetime");


                        if (this.Object != null)
                        {
                            tempTextBoxDateTime.Text = this.RenderValueModel2UI(pAttrDef);
                        }
                        else
                        {
                            if (this.PredefinedValues.ContainsKey(new AttrDefSpec(pAttrDef))) { tempTextBoxDateTime.Text = this.PredefinedValues[new AttrDefSpec(pAttrDef)]; }
                        }


                        // The ID is set before the calendar is created because the calendar stores
                        // it as its target.
                        tempTextBoxDateTime.ID = "attr_" + pAttrDef.Id;
                        tempTextBoxDateTime.Attributes.Add("data-attrDefName", pAttrDef.Name);

                        ApplyLayout(tempTextBoxDateTime, templateAttributeLabel);

                        this.attrControls.Add(updateAttrId, tempTextBoxDateTime);


                        // With the calendar, the box and the calendar are wrapped in one alignment
                        // table that is added instead of the bare box.
                        if (this.ShowCalendar)
                        {
                            DhtmlCalendar tempDhtmlCalendarDateTime = new DhtmlCalendar();
                            tempDhtmlCalendarDateTime.TargetControlId = tempTextBoxDateTime.ID;

                            currentObject.Controls.Add(HtmlUtils.CreateVerticalAlignmentTable(new Control[] { tempTextBoxDateTime, tempDhtmlCalendarDateTime }));
                        }
                        else
                        {
                            currentObject.Controls.Add(tempTextBoxDateTime);
                        }
                        CustomValidator tempValidator = this.GetCustomValidator(tempTextBoxDateTime, pAttrDef);
                        currentObject.Controls.Add(tempValidator);

                        this.ApplyAttributes(tempTextBoxDateTime, templateAttributeLabel);
                        break;
                    case AttrValueType.Enum:
                        // The list starts with a "?" entry whose value is "", followed by every
                        // enum value with its display text.
                        DropDownList tempDropDownListEnum = AttrTypeEnumValues2ListItems(pAttrDef.AttrType);

                        this.AddAttrType(tempDropDownListEnum, "enum");

                        if (this.Object != null)
                        {
                            // null means no stored value, and the "?" entry stays selected.
                            string enumValue = this.RenderValueModel2UIenum(pAttrDef);
                            if (enumValue != null) { tempDropDownListEnum.SelectedValue = enumValue; }
                        }
                        else
                        {
                            if (this.PredefinedValues.ContainsKey(new AttrDefSpec(pAttrDef)))
                            {
                                string predefinedValue = this.PredefinedValues[new AttrDefSpec(pAttrDef)];
                                if (predefinedValue != null) { tempDropDownListEnum.SelectedValue = predefinedValue; }
                            }
                        }

                        this.ApplyLayout(tempDropDownListEnum, templateAttributeLabel);

                        tempDropDownListEnum.Attributes.Add("data-attrDefName", pAttrDef.Name);

                        this.attrControls.Add(updateAttrId, tempDropDownListEnum);
                        currentObject.Controls.Add(tempDropDownListEnum);
                        this.ApplyAttributes(tempDropDownListEnum, templateAttributeLabel);

                        // Unlike text fields, enum lists get no CustomValidator for the value
                        // type; only the required or custom validator added above applies.
                        tempDropDownListEnum.ID = "attr_" + pAttrDef.Id;
                        tempDropDownListEnum.Attributes.Add("data-attrDefName", pAttrDef.Name);
                        break;
                    case AttrValueType.Real:
                        TextBox tempTextBoxReal = new IceNetTextBox();
                        tempTextBoxReal.TextMode = inputMode;

                        this.AddAttrType(tempTextBoxReal, "real");
                        this.ApplyLayout(tempTextBoxReal, templateAttributeLabel);
                        AlignNumbersText(tempTextBoxReal);

                        if (this.Object != null)
                        {
                            tempTextBoxReal.Text = this.RenderValueModel2UI(pAttrDef);
                        }
                        else
                        {
                            if (this.PredefinedValues.ContainsKey(new AttrDefSpec(pAttrDef))) { tempTextBoxReal.Text = this.PredefinedValues[new AttrDefSpec(pAttrDef)]; }
                        }


                        tempTextBoxReal.ID = "attr_" + pAttrDef.Id;
                        tempTextBoxReal.Attributes.Add("data-attrDefName", pAttrDef.Name);

                        this.attrControls.Add(updateAttrId, tempTextBoxReal);
                        currentObject.Controls.Add(tempTextBoxReal);
                        this.ApplyAttributes(tempTextBoxReal, templateAttributeLabel);

                        if (this.ShowUnits)
                        {
                            Label LABEL = new IceNetLabel();
                            LABEL.Text = pAttrDef.AttrType.Uom;
                            LABEL.Attributes.Add("style", "margin-left: 4pt; ");
                            currentObject.Controls.Add(LABEL);
                            this.ApplyAttributes(LABEL, templateAttributeLabel);
                        }

                        // Same ordering rule as for integers: the box is registered before the
                        // validator looks it up.
                        tempValidator = this.GetCustomValidator(tempTextBoxReal, pAttrDef);
                        currentObject.Controls.Add(tempValidator);
                        break;
                    case AttrValueType.String:
                        // The configuration is looked up by the attribute type's Name, the same
                        // key AttrTypeEnumValues2ListItems uses to fill the list.
                        bool hasConfig = this.applicationConfig.ReferenceValueLists.TryGetValue(pAttrDef.AttrType.Name, out ApplicationConfig.ReferenceValueListConfig ReferenceValueListConfig);

                        // Reference value attributes become drop-down lists when a list is
                        // configured, or when text input is disabled, in which case the list holds
                        // only the "?" entry. Otherwise they fall through to the plain text box
                        // below.
                        if (pAttrDef.AttrType.RangeSpec == "[ReferenceValue]" || pAttrDef.AttrType.RangeSpec == "[ReferenceValues]")
                        {
                            if (hasConfig || !this.AllowTextInputAtMissingReferenceValueConfig)
                            {
                                DropDownList tempDropDownListReferenceValueList = AttrTypeEnumValues2ListItems(pAttrDef.AttrType);

                                this.AddAttrType(tempDropDownListReferenceValueList, "referencevaluelist");

                                if (this.Object != null)
                                {
                                    // The stored string is selected directly as the list value.
                                    tempDropDownListReferenceValueList.SelectedValue = RenderValueModel2UIstring(pAttrDef);
                                }
                                else
                                {
                                    if (this.PredefinedValues.ContainsKey(new AttrDefSpec(pAttrDef))) { tempDropDownListReferenceValueList.Text = this.PredefinedValues[new AttrDefSpec(pAttrDef)]; }
                                }

                                tempDropDownListReferenceValueList.ID = "attr_" + pAttrDef.Id;
                                tempDropDownListReferenceValueList.Attributes.Add("data-attrDefName", pAttrDef.Name);

                                this.ApplyLayout(tempDropDownListReferenceValueList, templateAttributeLabel);

                                tempDropDownListReferenceValueList.Attributes.Add("data-attrDefName", pAttrDef.Name);

                                this.attrControls.Add(updateAttrId, tempDropDownListReferenceValueList);
                                currentObject.Controls.Add(tempDropDownListReferenceValueList);
                                this.ApplyAttributes(tempDropDownListReferenceValueList, templateAttributeLabel);
                                // This break leaves the whole switch, so the text box code below
                                // is not reached for a drop-down list.
                                break;
                            }
                        }

                        TextBox tempTextBoxString = new IceNetTextBox();
                        tempTextBoxString.TextMode = inputMode;
                        this.AddAttrType(tempTextBoxString, "string");

                        // Bulk-stored strings become multi-line boxes when
                        // ShowBulkAttrsAsMultiline is on, whatever InputMode says. ApplyLayout
                        // runs after this, so they also get the multi-line height.
                        if (pAttrDef.StorageType == AttrStorageType.Bulk && this.ShowBulkAttrsAsMultiline) { tempTextBoxString.TextMode = TextBoxMode.MultiLine; }

                        string formatString = null;
                        if (templateAttributeLabel.Attributes["Format"] != null)
                        {
                            formatString = templateAttributeLabel.Attributes["Format"].Value;
                        }

                        if (this.Object != null)
                        {
                            // With a Format attribute, the value goes through the overload that
                            // accepts only DateTime and Real attributes, which throws
                            // ApplicationException for a String attribute.
                            tempTextBoxString.Text = (formatString == null) ? this.RenderValueModel2UI(pAttrDef) : this.RenderValueModel2UIstring(pAttrDef, formatString);
                        }
                        else
                        {
                            if (this.PredefinedValues.ContainsKey(new AttrDefSpec(pAttrDef))) { tempTextBoxString.Text = this.PredefinedValues[new AttrDefSpec(pAttrDef)]; }
                        }

                        tempTextBoxString.ID = "attr_" + pAttrDef.Id;
                        tempTextBoxString.Attributes.Add("data-attrDefName", pAttrDef.Name);

                        ApplyLayout(tempTextBoxString, templateAttributeLabel);

                        this.attrControls.Add(updateAttrId, tempTextBoxString);
                        currentObject.Controls.Add(tempTextBoxString);
                        this.ApplyAttributes(tempTextBoxString, templateAttributeLabel);
                        // The validator checks the text against the attribute type and storage
                        // type, on the server only.
                        CustomValidator tempValidator_String = this.GetCustomValidator(tempTextBoxString, pAttrDef);
                        currentObject.Controls.Add(tempValidator_String);
                        break;
                }
            }
            else
            {
                // Read-only display: a label with the layout's size and attributes; without an
                // object it stays empty.
                Label LABEL = new IceNetLabel();
                this.ApplyLayout(LABEL, templateAttributeLabel);

                this.ApplyAttributes(LABEL, templateAttributeLabel);
                if (this.Object != null)
                {
                    if (pAttrDef.AttrType.ValueType == AttrValueType.DateTime)
                    {
                        // Dates are converted with ToLocalTime to the server's time zone and
                        // formatted, with "g" as the default pattern.
                        string format = "g";
                        if (templateAttributeLabel.Attributes["Format"] != null) { format = templateAttributeLabel.Attributes["Format"].Value; }

                        LABEL.Text = this.RenderValueModel2UIstring(pAttrDef, format);

                        this.AddAttrType(LABEL, "datetime");
                    }
                    else if (pAttrDef.AttrType.ValueType == AttrValueType.Enum)
                    {
                        // Enums show the stored value as rendered by the parsing helper, not the
                        // enum's display text.
                        LABEL.Text = this.RenderValueModel2UI(pAttrDef);

                        this.AddAttrType(LABEL, "enum");
                    }
                    else if (pAttrDef.AttrType.ValueType == AttrValueType.Real)
                    {
                        this.AddAttrType(LABEL, "real");
                        EnsureValueMapping();
                        AttrValue attrValue;
                        // Only assigned values are in the map, so an unset real leaves the label
                        // empty. With Format the value is formatted directly; for example, 3.14159
                        // with "F2" shows 3.14.
                        if (this.assignedAttrValues.TryGetValue(pAttrDef, out attrValue) && attrValue.IsValueAssigned)
                        {
                            if (templateAttributeLabel.Attributes["Format"] != null)
                            {
                                LABEL.Text = ((double)attrValue.Value).ToString(templateAttributeLabel.Attributes["Format"].Value);
                            }
                            else
                            {
                                LABEL.Text = this.RenderValueModel2UI(attrValue);
                            }
                        }
                    }

                    else if (pAttrDef.AttrType.ValueType == AttrValueType.Bool)
                    {
                        this.AddAttrType(LABEL, "bool");
                        EnsureValueMapping();
                        AttrValue attrValue;
                        if (this.assignedAttrValues.TryGetValue(pAttrDef, out attrValue) && attrValue.IsValueAssigned)
                        {
                            // Flags show the localized Yes or No texts, or "?" when unset,
                            // matching the edit list.
                            LABEL.Text = ((bool)attrValue.Value) ? IceNetTexts.Yes : IceNetTexts.No;
                        }
                        else
                        {
                            LABEL.Text = "?";
                        }
                    }

                    else
                    {
                        // The remaining types, Integer and String, land here. A type with a
                        // configured reference value list shows the display text of the stored
                        // value; any other value is shown as text and tagged as a string.
                        if (this.applicationConfig.ReferenceValueLists.TryGetValue(pAttrDef.AttrType.Name, out ApplicationConfig.ReferenceValueListConfig ReferenceValueListConfig))
                        {
                            this.AddAttrType(LABEL, "referencevaluelist");
                            if (inputMode == TextBoxMode.Password)
                            {
                                LABEL.Text = "******";
                            }
                            else
                            {
                                LABEL.Text = ModelUtils.GetEnumDisplayValue(pAttrDef.AttrType, this.RenderValueModel2UIstring(pAttrDef));
                            }
                        }
                        else
                        {
                            this.AddAttrType(LABEL, "string");
                            if (inputMode == TextBoxMode.Password)
                            {
                                LABEL.Text = "******";
                            }
                            else
                            {
                                LABEL.Text = Html(this.RenderValueModel2UI(pAttrDef));
                            }
                        }
                    }

                    // The unit label is added in every case but only gets text for numbers with
                    // ShowUnits on, so other values are followed by an empty label.
                    Label tempLABELUnit = new IceNetLabel();
                    if ((pAttrDef.AttrType.ValueType == AttrValueType.Integer) || (pAttrDef.AttrType.ValueType == AttrValueType.Real))
                    {
                        AlignNumbersText(LABEL);

                        if (this.ShowUnits)
                        {
                            tempLABELUnit.Text = pAttrDef.AttrType.Uom;
                            tempLABELUnit.Attributes.Add("style", "margin-left: 4pt; ");
                            this.ApplyAttributes(tempLABELUnit, templateAttributeLabel);
                        }
                    }

                    currentObject.Controls.Add(LABEL);
                    currentObject.Controls.Add(tempLABELUnit);
                }
                else
                {
                    currentObject.Controls.Add(LABEL);
                }
            }
        }

        /// <summary>
        /// Aligns the numbers to the left or right - depending on the configuration
        /// </summary>
        /// <param name="tempText"></param>
        private void AlignNumbersText(WebControl tempText)
        {
            var tmpAlignNumbers = this.AlignNumbers;
            if (tmpAlignNumbers.HasValue)
            {
#pragma warning disable CS0618 // Type or member is obsolete
                // Right alignment for Right and left for every other TextAlign value; with
                // AlignNumbers unset, no style is written.
                if (tmpAlignNumbers.GetValueOrDefault() == TextAlign.Right)
                {
                    tempText.Style["text-align"] = "right";
                }
                else
                {
                    tempText.Style["text-align"] = "left";
                }
#pragma warning restore CS0618 // Type or member is obsolete
            }
        }

        #endregion

        #region Create all other Elements

        /// <summary>
        /// Creates an Attribute Label without a value (just with the name of the attribute and eventually a * if it is mandatory)
        /// </summary>
        /// <param name="templateAttributeLabel"></param>
        /// <param name="currentObject"></param>
        private void CreateAttrLABEL(XmlNode templateAttributeLabel, Control currentObject)
        {
            if (templateAttributeLabel.Attributes["DeclTypeName"] == null || templateAttributeLabel.Attributes["Name"] == null) { return; }

            IAttrDef pAttrDef = this.Repository.GetObjTypeByName(templateAttributeLabel.Attributes["DeclTypeName"].Value).GetAttrDefByName(templateAttributeLabel.Attributes["Name"].Value);

            // A plain Label with the attribute's display name. ShowDescriptionToolTip adds the
            // description as a tooltip here even in read-only mode, while the Field's tooltip is
            // edit-only.
            Label displayName = new Label();
            displayName.Text = ModelUtils.GetDisplayName(pAttrDef);
            if (this.ShowDescriptionToolTip) { displayName.ToolTip = ModelUtils.GetDescription(pAttrDef); }

            this.ApplyAttributes(displayName, templateAttributeLabel);

            currentObject.Controls.Add(displayName);

            // As for built-in captions, the asterisk needs the exact text "true" and edit mode.
            if (templateAttributeLabel.Attributes["Required"] != null && !this.ReadOnly && templateAttributeLabel.Attributes["Required"].Value == "true")
            {
                Label ast = new Label();
                ast.Text = "*";
                ast.Style["margin-left"] = "2pt";
                ast.ForeColor = Color.Red;
                currentObject.Controls.Add(ast);
            }
        }

        /// <summary>
        /// Copies the attributes of the template node to the control
        /// </summary>
        /// <param name="tempControl"></param>
        /// <param name="templateNode"></param>
        private void ApplyAttributes(WebControl tempControl, XmlNode templateNode)
        {
            foreach (XmlAttribute xmlAttr in templateNode.Attributes)
            {
                // Names are compared in lower case, so ReadOnly, readonly and READONLY are all
                // filtered. Attributes such as Required, Width, Format or InputMode are not in the
                // list and end up in the HTML output as well.
                string tmp = xmlAttr.Name.ToLower();
                if (tmp != "name" && tmp != "decltypename" && tmp != "type" && tmp != "key" && tmp != "default" && tmp != "template" && tmp != "readonly")
                {
                    tempControl.Attributes.Add(xmlAttr.Name, xmlAttr.Value);
                }
            }
        }

        /// <summary>
        /// Creates an Label with for a hard coded text
        /// </summary>
        /// <param name="templateHardCodedLabel"></param>
        /// <param name="currentObject"></param>
        private void CreateLABEL(XmlNode templateHardCodedLabel, Control currentObject)
        {
            // A missing Key or Default falls back to an empty string for the lookup in the "Web"
            // resource set.
            string ResourceKey = "", Default = "";
            if (templateHardCodedLabel.Attributes["Key"] != null)
            {
                ResourceKey = templateHardCodedLabel.Attributes["Key"].Value;
            }
            if (templateHardCodedLabel.Attributes["Default"] != null)
            {
                Default = templateHardCodedLabel.Attributes["Default"].Value;
            }

            IceNetLabel Label = new IceNetLabel(TextUtils.GetResourceText("Web", ResourceKey, Default));


            if (ShowDescriptionToolTip)
            {
                // The tooltip comes from the first available of: the resource named by TooltipKey,
                // the TooltipDefault attribute, or the description of the referenced attribute
                // when Type is "Attribute". If none applies, it stays null.
                string ResourceKey_Tooltip = null, Default_Tooltip = null;

                if (templateHardCodedLabel.Attributes["TooltipKey"] != null)
                {
                    ResourceKey_Tooltip = templateHardCodedLabel.Attributes["TooltipKey"].Value;
                    Default_Tooltip = TextUtils.GetResourceText("Web", ResourceKey_Tooltip, (string)null);
                }

                if (Default_Tooltip == null && templateHardCodedLabel.Attributes["TooltipDefault"] != null)
                {
                    Default_Tooltip = templateHardCodedLabel.Attributes["TooltipDefault"].Value;
                }

                if (Default_Tooltip == null && templateHardCodedLabel.Attributes["Type"] != null && templateHardCodedLabel.Attributes["Type"].Value == "Attribute")
                {
                    // A Text element generated from an attribute item carries DeclTypeName and
                    // Name, so its attribute can be resolved here.
                    Default_Tooltip = ModelUtils.GetDescription(this.Repository.GetObjTypeByName(templateHardCodedLabel.Attributes["DeclTypeName"].Value).GetAttrDefByName(templateHardCodedLabel.Attributes["Name"].Value));
                }

                Label.ToolTip = Default_Tooltip;
            }

            currentObject.Controls.Add(Label);
        }

        /// <summary>
        /// Turns an XML button into an RaltaDor.IceNet button
        /// </summary>
        /// <param name="templateButton"></param>
        /// <param name="currentObject"></param>
        private void CreateButton(XmlNode templateButton, Control currentObject)
        {
            // No button is created in read-only mode or when ShowButton is off, so
            // SubmitButtonClicked cannot fire then.
            if (this.ReadOnly || !this.ShowButton) { return; }

            Button submit = new IceNetButton();
            submit.Text = WebTexts.Save;
            // Sharing the validation group makes a click validate exactly this form's validators.
            // The framework validates that group before Click and raises Click whether or not
            // validation passed, so handlers check Page.IsValid.
            submit.ValidationGroup = this.ValidationGroup;

            // The handler is looked up when the click happens; it receives this control as sender
            // and new ItemEventArgs.
            submit.Click += delegate (object sender, EventArgs e) { ButtonClickedEventHandler EventHandler = (ButtonClickedEventHandler)Events[SubmitButtonClickedEventKey]; if (EventHandler != null) { EventHandler(this, new ItemEventArgs()); } };
            currentObject.Controls.Add(submit);
        }

        /// <summary>
        /// Transforms the height and width into the element
        /// </summary>
        /// <param name="tempControl"></param>
        /// <param name="templateNode"></param>
        private void ApplyLayout(WebControl tempControl, XmlNode templateNode)
        {
            // Layout attributes win: Height and Width are written as CSS text, for example
            // Width="100%". Without them, multi-line text boxes get MultiLineHeight and every
            // control gets InputWidth. This reads TextMode, so callers set TextMode before calling
            // it.
            if (templateNode.Attributes["Height"] != null)
            {
                tempControl.Style["height"] = templateNode.Attributes["Height"].Value;
            }
            else if (tempControl is TextBox && ((TextBox)tempControl).TextMode == TextBoxMode.MultiLine)
            {
                tempControl.Height = this.multiLineHeight;
            }
            if (templateNode.Attributes["Width"] != null)
            {
                tempControl.Style["width"] = templateNode.Attributes["Width"].Value;
            }
            else
            {
                tempControl.Width = _InputWidth;
            }
        }

        /// <summary>
        /// Adds the right css styles to check  the data through javascript
        /// </summary>
        /// <param name="tempControl"></param>
        /// <param name="pAttrType"></param>
        private void AddAttrType(WebControl tempControl, String pAttrType)
        {
            // The class is appended with a leading space; for example, an empty CssClass becomes "
            // ice_attrvaluetype_real". The type names used are string, integer, real, datetime,
            // bool, enum and referencevaluelist.
            tempControl.CssClass = tempControl.CssClass + " ice_attrvaluetype_" + pAttrType;
        }

        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// This method posts all data to the passed RaltaDor.IceNet.Core.Model.IObject.
        /// </summary>
        [Obsolete("Use the Save method instead.")]
        public virtual void PostData(RaltaDor.IceNet.Core.Model.IObject pObject)
        {
            this.Save(pObject);
        }

        /// <summary>
        /// This method posts all data to the RaltaDor.IceNet.Core.Model.IObject with it's constructor or the Object Property
        /// </summary>
        public virtual void Save()
        {
            // The parameterless form only works for an existing object; for a new object, pass the
            // instance to Save(pObject).
            if (this._object == null) { throw new InvalidOperationException("The Save method cannot be called without parameters when the Object property is (null). Use the overloaded method control.Save(Object instance); instead"); }
            Save(_object);
        }

        /// <summary>
        /// This method posts all data to the RaltaDor.IceNet.Core.Model.IObject with it's constructor or the passed RaltaDor.IceNet.Core.Model.IObject
        /// </summary>
        public virtual void Save(IObject pObject)
        {
            // Name and Description are written only when non-empty and different, so clearing
            // either box keeps the object's current text.
            if (!string.IsNullOrEmpty(this.nameTextBox.Text) && (pObject.Name != this.nameTextBox.Text)) { pObject.Name = this.nameTextBox.Text; }
            if (!string.IsNullOrEmpty(this.descriptionTextBox.Text) && (pObject.Description != this.descriptionTextBox.Text)) { pObject.Description = this.descriptionTextBox.Text; }

            // Changes are computed against the object passed here, which may differ from the one
            // the form was built for; SetAttrValues then receives them in one call.
            AttrValueUpdate[] update = GetChangedAttributes(pObject);
            pObject.SetAttrValues(AttrValueUpdateHelper.ConvertToAttrValue(update, true));
        }

        /// <summary>
        /// This method returns all changed attributes from the ObjectLayoutControl, based on given RaltaDor.IceNet.Core.Model.IObject constructor.
        /// </summary>
        public AttrValueUpdate[] GetChangedAttributes()
        {
            // Compares with the object the form was built for; with no object, every rendered
            // attribute is reported as new.
            return GetChangedAttributes(this._object);
        }

        /// <summary>
        /// This method returns all changed attributes from the ObjectLayoutControl, based on the given RaltaDor.IceNet.Core.Model.IObject.
        /// </summary>
        /// <param name="pObject">If null a new object (i.e. every attribute has a value) will be expected.</param>
        public AttrValueUpdate[] GetChangedAttributes(IObject pObject)
        {
            List<AttrValueUpdate> lstUpdateAttrs = new List<AttrValueUpdate>();

            // New object: every attribute of ObjType that has a field on the form is reported with
            // no old value, so ObjType must be set.
            if (pObject == null)
            {
                foreach (IAttrDef pAttrDef in this.ObjType.GetAttrDefs(true))
                {
                    string attrId = pAttrDef.Id;

                    if (this.attrControls.ContainsKey(attrId))
                    {
                        //Beim Erstellen ist der OldValue immer null
                        if (pAttrDef.AttrType.ValueType == AttrValueType.Enum)
                        {
                            DropDownList tempDropDownList = (DropDownList)this.attrControls[attrId];
                            // An enum is always reported; it counts as assigned unless the "?"
                            // entry with value "" is selected.
                            lstUpdateAttrs.Add(new AttrValueUpdate(pAttrDef, null, tempDropDownList.SelectedValue, false, tempDropDownList.SelectedValue != ""));
                        }
                        else if (pAttrDef.AttrType.ValueType == AttrValueType.Bool)
                        {
                            DropDownList tempDropDownList = (DropDownList)this.attrControls[attrId];
                            // A flag is reported as true when "true" is selected and false
                            // otherwise, and counts as assigned unless "?" is selected.
                            lstUpdateAttrs.Add(new AttrValueUpdate(pAttrDef, null, String.Equals(tempDropDownList.SelectedValue, "true", StringComparison.OrdinalIgnoreCase), false, tempDropDownList.SelectedValue != "?"));
                        }
                        else
                        {
                            string val;
                            // Text boxes and reference value drop-down lists are both read through
                            // Text; for a list, that is the selected value.
                            if (this.attrControls[attrId] is TextBox) { val = ((TextBox)this.attrControls[attrId]).Text; }
                            else { val = ((DropDownList)this.attrControls[attrId]).Text; }

                            bool isChanged = false;
                            // Parsing is done against an unassigned old value. Only results the
                            // helper marks as changed are added, and a null result is sent as ""
                            // with the assigned flag false.
                            Object newValue = this.ParseValueUI2Model(new AttrValue(pAttrDef, null, false), val, out isChanged);

                            if (isChanged) { lstUpdateAttrs.Add(new AttrValueUpdate(pAttrDef, null, newValue ?? "", false, newValue != null)); }
                        }
                    }
                }
            }
            else
            {
                // Existing object: only attribute values returned by the object are compared, and
                // only those that have a field on the form.
                foreach (AttrValue attrValue in pObject.GetAttrValues())
                {
                    string attrId = attrValue.AttrDef.Id;

                    if (this.attrControls.Contains(attrId))
                    {
                        if (attrValue.AttrDef.AttrType.ValueType == AttrValueType.Enum)
                        {
                            DropDownList tempDropDownList = (DropDownList)this.attrControls[attrId];

                            // A changed enum is reported together with its old value; selecting
                            // "?" sends "" as unassigned.
                            if ((String)attrValue.Value != tempDropDownList.SelectedValue)
                            {
                                lstUpdateAttrs.Add(new AttrValueUpdate(attrValue.AttrDef, attrValue.Value, tempDropDownList.SelectedValue, attrValue.IsValueAssigned, tempDropDownList.SelectedValue != ""));
                            }
                        }
                        else if (attrValue.AttrDef.AttrType.ValueType == AttrValueType.Bool)
                        {
                            DropDownList tempDropDownList = (DropDownList)this.attrControls[attrId];

                            // A flag has changed when its assigned state differs from whether "?"
                            // is selected, or when both are assigned with different values. For
                            // example, stored true with "false" selected gives an update; stored
                            // unset with "?" selected gives none.
                            if ((attrValue.IsValueAssigned != (tempDropDownList.SelectedValue != "?")) || (attrValue.IsValueAssigned && ((Boolean)attrValue.Value != String.Equals(tempDropDownList.SelectedValue, "true", StringComparison.OrdinalIgnoreCase))))
                            {
                                lstUpdateAttrs.Add(new AttrValueUpdate(attrValue.AttrDef, attrValue.Value, String.Equals(tempDropDownList.SelectedValue, "true", StringComparison.OrdinalIgnoreCase), attrValue.IsValueAssigned, tempDropDownList.SelectedValue != "?"));
                            }
                        }
                        else
                        {
                            string newValueString;
                            if (this.attrControls[attrId] is TextBox) { newValueString = ((TextBox)this.attrControls[attrId]).Text; }
                            else { newValueString = ((DropDownList)this.attrControls[attrId]).Text; }

                            bool isChanged = false;
                            // The helper compares the stored value with the parsed text and
                            // reports the result through isChanged.
                            Object newValue = this.ParseValueUI2Model(attrValue, newValueString, out isChanged);

                            if (isChanged) { lstUpdateAttrs.Add(new AttrValueUpdate(attrValue.AttrDef, attrValue.Value, newValue ?? "", attrValue.IsValueAssigned, newValue != null)); }
                        }
                    }
                }
            }
            return lstUpdateAttrs.ToArray();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Snapshot of each object's built-in properties, taken on first request and reused for the
        /// lifetime of this control instance, so later changes to the object are not reflected.
        /// </summary>
        private Dictionary<IObject, Dictionary<string, object>> builtinPropertyCache;

        /// <summary>
        /// Display captions for built-in properties, built once by BuiltinPropertyTexts.
        /// </summary>
        private Dictionary<string, string> builtinPropertyTexts;

        /// <summary>
        /// Assigned attribute values of Object keyed by definition, built once by
        /// EnsureValueMapping; unassigned values are left out.
        /// </summary>
        private Dictionary<IAttrDef, AttrValue> assignedAttrValues;

        /// <summary>
        /// Get the value of the BuiltIn Property from the given object
        /// </summary>
        /// <param name="pObject"></param>
        /// <param name="BuiltInProperty"></param>
        /// <param name="Format"></param>
        /// <returns></returns>
        private string GetBuiltinPropertyValue(IObject pObject, string BuiltInProperty, string Format)
        {
            // A new object has no built-in values, so every property renders as empty text.
            if (pObject == null) { return ""; }

            if (this.builtinPropertyCache == null) { this.builtinPropertyCache = new Dictionary<IObject, Dictionary<string, Object>>(); }

            if (!this.builtinPropertyCache.ContainsKey(pObject))
            {
                Dictionary<string, Object> obj = new Dictionary<string, object>();
                // These keys are the valid Type names for built-in fields; the combined entries
                // hold ready-made texts of date and user.
                obj["Id"] = pObject.Id;
                obj["Name"] = pObject.Name;
                obj["Description"] = pObject.Description;
                obj["CreatedOn"] = pObject.CreatedOn;
                obj["CreatedBy"] = pObject.CreatedBy;
                obj["CreatedOnBy"] = IceNetTexts.CreatedOnBy(pObject.CreatedOn, pObject.CreatedBy);
                obj["ChangedOn"] = pObject.ChangedOn;
                obj["ChangedBy"] = pObject.ChangedBy;
                obj["ChangedOnBy"] = IceNetTexts.ChangedOnBy(pObject.ChangedOn, pObject.ChangedBy);
                obj["LockedOn"] = pObject.LockedOn;
                obj["LockedBy"] = pObject.LockedBy;
                obj["LockedOnBy"] = IceNetTexts.ChangedOnBy(pObject.LockedOn, pObject.LockedBy);

                this.builtinPropertyCache[pObject] = obj;
            }

            // Names are case-sensitive, so "name" is rejected with ApplicationException.
            if (!this.builtinPropertyCache[pObject].ContainsKey(BuiltInProperty))
            {
                throw new ApplicationException(string.Format("Undefined built-in field [{0}]", BuiltInProperty));
            }


            Object returnValue = this.builtinPropertyCache[pObject][BuiltInProperty];

            // Dates are converted with ToLocalTime and formatted with the given pattern, for
            // example "g" for the general date with short time.
            if (returnValue is DateTime)
            {
                DateTime dateTime = (DateTime)returnValue;
                dateTime = dateTime.ToLocalTime();
                return dateTime.ToString(Format);
            }
            else
            {
                return (string)returnValue;
            }
        }

        private Dictionary<string, string> BuiltinPropertyTexts
        {
            get
            {
                if (this.builtinPropertyTexts == null)
                {
                    this.builtinPropertyTexts = new Dictionary<string, string>();
                    this.builtinPropertyTexts["Id"] = IceNetTexts.Id;
                    this.builtinPropertyTexts["Name"] = IceNetTexts.Name;
                    this.builtinPropertyTexts["Description"] = IceNetTexts.Description;
                    this.builtinPropertyTexts["CreatedOn"] = IceNetTexts.CreatedOn;
                    this.builtinPropertyTexts["CreatedBy"] = IceNetTexts.CreatedBy;
                    // The combined "OnBy" entries reuse the caption of their date.
                    this.builtinPropertyTexts["CreatedOnBy"] = IceNetTexts.CreatedOn;
                    this.builtinPropertyTexts["ChangedOn"] = IceNetTexts.ChangedOn;
                    this.builtinPropertyTexts["ChangedBy"] = IceNetTexts.ChangedBy;
                    this.builtinPropertyTexts["ChangedOnBy"] = IceNetTexts.ChangedOn;
                    this.builtinPropertyTexts["LockedOn"] = IceNetTexts.LockedOn;
                    this.builtinPropertyTexts["LockedBy"] = IceNetTexts.LockedBy;
                    this.builtinPropertyTexts["LockedOnBy"] = IceNetTexts.LockedOn;
                }
                return this.builtinPropertyTexts;
            }
        }

        /// <summary>
        /// Builds the assignedAttrValues field mapping attribute definitions to their assigned values.
        /// Used by the RenderValueModel2UI methods to speed up the processing.
        /// </summary>
        private void EnsureValueMapping()
        {
            // Requires Object to be set. The map is built once from the values present at first
            // use.
            if (this.assignedAttrValues == null)
            {
                this.assignedAttrValues = new Dictionary<IAttrDef, AttrValue>();
                foreach (AttrValue attrValue in this.Object.GetAttrValues())
                {
                    if (attrValue.IsValueAssigned) { this.assignedAttrValues[attrValue.AttrDef] = attrValue; }
                }
            }
        }

        /// <summary>
        /// Returns false if the value of the pAttrDef is not set.
        /// Else returns the value.
        /// </summary>
        private bool TryGetAttrValueUIString(IAttrDef pAttrDef, out string sResult)
        {
            EnsureValueMapping();

            // Only assigned values are in the map, so a missing key means the value is unset and
            // the caller shows nothing.
            if (this.assignedAttrValues.ContainsKey(pAttrDef))
            {
                sResult = RenderValueModel2UI(this.assignedAttrValues[pAttrDef]);
                return true;
            }
            else
            {
                sResult = null;
                return false;
            }
        }

        /// <summary>
        /// Returns the string value of the given pAttrdef.
        /// If there is no value, returns null.
        /// </summary>
        private string RenderValueModel2UIstring(IAttrDef pAttrDef)
        {
            // Only String attributes are accepted. The raw stored string is returned, unlike
            // RenderValueModel2UI, which formats through the parsing helper.
            if (pAttrDef.AttrType.ValueType != AttrValueType.String) { throw new ApplicationException(String.Format("Attribute [DeclTypeName={0},Name={1}] is not a string.", pAttrDef.ObjType.Name, pAttrDef.Name)); }
            EnsureValueMapping();

            if (this.assignedAttrValues.ContainsKey(pAttrDef) && this.assignedAttrValues[pAttrDef].IsValueAssigned)
            {
                return (String)this.assignedAttrValues[pAttrDef].Value;
            }

            return null;
        }

        /// <summary>
        /// Returns the enum value of the given pAttrdef.
        /// If there is no value, returns null.
        /// </summary>
        private string RenderValueModel2UIenum(IAttrDef pAttrDef)
        {
            // Enum counterpart of the string accessor: the raw stored value is returned, or null
            // when unset.
            if (pAttrDef.AttrType.ValueType != AttrValueType.Enum) { throw new ApplicationException(String.Format("Attribute [DeclTypeName={0},Name={1}] is not an enum.", pAttrDef.ObjType.Name, pAttrDef.Name)); }
            EnsureValueMapping();

            if (this.assignedAttrValues.ContainsKey(pAttrDef) && this.assignedAttrValues[pAttrDef].IsValueAssigned)
            {
                return (String)this.assignedAttrValues[pAttrDef].Value;
            }

            return null;
        }

        /// <summary>
        /// Renders the value of the given IAttrDef to its UI representation. Without an object the
        /// predefined value is returned; if there is no value an empty string is returned.
        /// </summary>
        /// <param name="pAttrDef"></param>
        /// <returns>The rendered value in string representation</returns>
        private string RenderValueModel2UI(IAttrDef pAttrDef)
        {
            string val;
            // With an object, the stored value is formatted, or "" if unset. Without one, the
            // predefined value is returned as given, or "" if there is none.
            if (this.Object != null)
            {
                if (TryGetAttrValueUIString(pAttrDef, out val))
                {
                    return val;
                }
                else { return ""; }
            }
            else
            {
                if (this.PredefinedValues.ContainsKey(new AttrDefSpec(pAttrDef)))
                {
                    if (this.PredefinedValues.TryGetValue(new AttrDefSpec(pAttrDef), out val))
                    {
                        return val;
                    }
                    else { return ""; }
                }
                else { return ""; }
            }
        }

        /// <summary>
        /// Renders the given IAttrDef (based on the current value of the field represented by the member variable)
        /// back to UI representation. Mostly the parser handles formatting themselves but in this particular case we
        /// want to force the parser to use a formatting string of choice.
        /// </summary>
        /// <param name="pAttrDef"></param>
        /// <param name="format">A valid .NET format string</param>
        /// <returns>The rendered value in string representation</returns>
        /// <exception cref="System.ApplicationException">is thrown when "pAttrDef" is neither a DateTime nor a Real.</exception>
        private string RenderValueModel2UIstring(IAttrDef pAttrDef, string format)
        {
            // Only DateTime and Real values can take a format string; other types throw. An unset
            // value gives "".
            if (pAttrDef.AttrType.ValueType != AttrValueType.DateTime && pAttrDef.AttrType.ValueType != AttrValueType.Real)
            {
                throw new ApplicationException(String.Format("Attribute [DeclTypeName={0},Name={1}] is neither a DateTime nor a Real attribute.", pAttrDef.ObjType.Name, pAttrDef.Name));
            }
            EnsureValueMapping();

            if (this.assignedAttrValues.ContainsKey(pAttrDef))
            {
                Object pValue = this.assignedAttrValues[pAttrDef].Value;

                // Real values are cast to Double and formatted; for example, 1234.5 with "N1"
                // gives 1,234.5 under an English culture. Dates are converted to local time first.
                if (pValue is DateTime)
                {
                    DateTime dateTime = (DateTime)pValue;
                    dateTime = dateTime.ToLocalTime();
                    return dateTime.ToString(format);
                }
                else { return ((Double)pValue).ToString(format); }
            }

            return "";
        }

        /// <summary>
        /// Converts a pAttrType's possible values into a list of listitems that may be used to populate a
        /// DropDownList.
        /// </summary>
        /// <param name="pAttrType"></param>
        /// <returns>The System.Web.UI.ControlCollection of ListItem</returns>
        private IceNetDropDownList AttrTypeEnumValues2ListItems(IAttrType pAttrType)
        {
            IceNetDropDownList dropDown = new IceNetDropDownList();

            // Enums list their declared values; other types list the values configured for the
            // type name, or nothing beyond "?" when none are configured. Both lists start with "?"
            // mapped to "", which GetChangedAttributes treats as unassigned.
            if (pAttrType.ValueType == AttrValueType.Enum)
            {
                string[] values = pAttrType.GetEnumValues();
                dropDown.Items.Add(new ListItem("?", ""));

                foreach (string pValue in values)
                {
                    dropDown.Items.Add(
                        new ListItem(
                            ModelUtils.GetEnumDisplayValue(pAttrType, pValue), pValue)
                    );
                }
            }
            else
            {
                string[] values = new string[0];

                if (this.applicationConfig.ReferenceValueLists.TryGetValue(pAttrType.Name, out ApplicationConfig.ReferenceValueListConfig config))
                {
                    values = config.Values.ToArray();
                }

                dropDown.Items.Add(new ListItem("?", ""));

                foreach (string pValue in values)
                {
                    dropDown.Items.Add(
                        new ListItem(
                            ModelUtils.GetEnumDisplayValue(pAttrType, pValue), pValue)
                    );
                }
            }

            return dropDown;
        }

        /// <summary>
        /// Parses the given new value string (from UI control) back to the model specific object
        /// representation.
        ///
        /// Tries to detect changes from either old or new value.
        /// </summary>
        /// <param name="sOldValue"></param>
        /// <param name="newValueString"></param>
        /// <param name="isChanged"></param>
        /// <returns></returns>
        protected object ParseValueUI2Model(AttrValue sOldValue, String newValueString, out bool isChanged)
        {
            // The parsing helper is shared, so AcceptCommaAsFloatingPoint applies to every parse.
            return this.AttrValueParsingHelper.ParseValueUI2Model(sOldValue, newValueString, out isChanged);
        }

        /// <summary>
        /// Parses the given AttrValue object to UI-compatible data-value.
        /// </summary>
        /// <param name="sAttrValue"></param>
        /// <returns></returns>
        protected string RenderValueModel2UI(AttrValue sAttrValue)
        {
            return this.AttrValueParsingHelper.RenderValueModel2UI(sAttrValue);
        }

        protected virtual CustomValidator GetCustomValidator(WebControl pControl, IAttrDef pAttrDef)
        {
            CustomValidator hav = new CustomValidator();
            // The control's ID must be set before this call, because it becomes ControlToValidate.
            hav.ControlToValidate = pControl.ID;
            hav.ErrorMessage = WebTexts.InvalidAttributeValue;
            hav.CssClass = "ice_text_error";
            hav.ID = "attrvalidator_" + IceNetWebControl.Url(pAttrDef.Id);
            // Validation runs on the server only, in this form's group.
            hav.EnableClientScript = false;
            hav.Display = ValidatorDisplay.Dynamic;
            hav.ValidationGroup = this.ValidationGroup;

            // The value is read from the TextBox registered in attrControls under the definition's
            // Id. A field that is not yet registered, or is registered as a drop-down list, makes
            // this cast fail.
            AttributesValidateHelper t = new AttributesValidateHelper(pAttrDef.AttrType, "", (TextBox)this.attrControls[pAttrDef.Id], pAttrDef.StorageType);
            hav.ServerValidate += new ServerValidateEventHandler(t.Validate);

            return hav;
        }

        protected RequiredFieldValidator CreateRequiredFieldValidator(String controlToValidate, String displayName)
        {
            // The error text is the missing-attribute message, the display name passed through
            // Html, and a line break; the validator runs only on the server, in this form's group.
            return new RequiredFieldValidator
            {
                ErrorMessage = WebTexts.MissingAttribute + ": " + Html(displayName) + "<br />",
                CssClass = "ice_text_error",
                Display = ValidatorDisplay.Dynamic,
                ControlToValidate = controlToValidate,
                EnableClientScript = false,
                ValidationGroup = this.ValidationGroup
            };
        }

        protected CustomValidator CreateRequiredFieldBoolValidator(String controlToValidate, String displayName)
        {
            CustomValidator rfv = new CustomValidator();
            rfv.ErrorMessage = WebTexts.MissingAttribute + ": " + Html(displayName) + "<br />";
            rfv.CssClass = "ice_text_error";
            rfv.Display = ValidatorDisplay.Dynamic;
            rfv.ControlToValidate = controlToValidate;
            rfv.EnableClientScript = false;
            rfv.ValidationGroup = this.ValidationGroup;

            // e.Value is the selected value of the flag list, so only the "?" entry fails; Yes and
            // No pass.
            rfv.ServerValidate += delegate (object o, ServerValidateEventArgs e) { e.IsValid = e.Value != "?"; };

            return rfv;
        }

        #endregion
    }
}
