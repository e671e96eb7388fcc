/*
 * Shows and edits the details of a party (a user, group or role) as an ASP.NET composite control,
 * along one of two layout paths. When a party object or object type is supplied, the work is
 * handed to an ObjectDetailsControl. Otherwise the control builds its own table: a type and name
 * header, a name box, a description, created and changed rows, and a submit button. Child controls
 * are built once, from the Load handler, so Party, ReadOnly, ValidationGroup, the Show flags and
 * ButtonCaption must be set before Load. Password, external id and inactive extenders attach to
 * whichever attribute control is active, and getters such as PartyName and Password read values
 * back from it. Submit clicks from either path are raised again through SubmitButtonClick, with
 * this control as sender.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls
{
    /// <summary>
    /// Implements IObjectAttributesControl so the extenders can work on this control itself when
    /// the built-in table path is used; several interface members simply return null here.
    /// </summary>
    public class PartyDetailsControl : IceNetCompositeControl, IObjectAttributesControl
    {
        #region Members
        /// <summary>
        /// The party being shown; assigning it through Party also sets fFPartyType.
        /// </summary>
        private IParty fFParty;
        private PartyType fFPartyType;
        private ObjectDetailsControl fFObjectDetails;
        /// <summary>
        /// Created on first access by ExcludedAttributes, so it is never null once read.
        /// </summary>
        private GenericCollectionBase<AttrDefSpec> fFExcludedAttributes;
        private TextBox fFPartyNameTextBox;
        private Button fFSubmitButton;
        private bool fFForceSetExternalAuth;
        private Label fFPartyDescriptionLabel;
        private TextBox fFPartyDescriptionTextBox;
        private string fFValidationGroup;
        /// <summary>
        /// Backing delegate for SubmitButtonClick; both fASubmitButtonClick overloads invoke it.
        /// </summary>
        private EventHandler fFSubmitButtonClick;
        private IObjType fFPartyObjType;
        private IObject fFPartyObject;
        private PasswordControlExtender fFPasswordControlExtender;
        private ExternalIdExtender fFExternalIdExtender;
        private UserInactiveExtender fFUserInactiveExtender;
        private bool fFShowPassword;
        private bool fFShowExternalId;
        private bool fFShowIsInactive;
        private EventHandler fFRenderingFinished;
        /// <summary>
        /// Default width of 20em, applied to this control's text boxes and handed on to the details
        /// control and extenders.
        /// </summary>
        private Unit fFTextBoxWidth = new Unit(20, UnitType.Em);
        private IceNetTable fFDetailsTable;
        private bool fFReadOnly;
        /// <summary>
        /// Read only inside CreateChildControls, so changing it after child controls exist has no
        /// effect on the button already made.
        /// </summary>
        public string ButtonCaption = "Submit";
        #endregion
        public PartyDetailsControl()
            :
            base()
        {
            // Building children during Load means everything CreateChildControls reads has to be
            // assigned before the Load event fires.
            this.Load += new EventHandler(fACreateChildControlsOnLoad);
        }

        public PartyDetailsControl(IObject pPartyObject)
            :
            base()
        {
            fFPartyObject = pPartyObject;
            if (fFPartyObject != null)
            {
                fFObjectDetails = new ObjectDetailsControl(pPartyObject);
                // At this point the ExcludedAttributes getter has just created an empty
                // collection, so entries added later are not seen by this details control.
                fFObjectDetails.ExcludedAttributes.AddRange(this.ExcludedAttributes);  // Copy to avoid propagation of changes into the detail control
            }

            this.Load += new EventHandler(fACreateChildControlsOnLoad);
        }

        public PartyDetailsControl(IObjType pPartyObjType)
            :
            base()
        {
            // Same pattern as the object constructor, but the details control is built from the
            // type, which suits a party that does not exist yet.
            fFPartyObjType = pPartyObjType;
            if (fFPartyObjType != null)
            {
                fFObjectDetails = new ObjectDetailsControl(fFPartyObjType);
                fFObjectDetails.ExcludedAttributes.AddRange(this.ExcludedAttributes);  // Copy to avoid propagation of changes into the detail control
            }

            this.Load += new EventHandler(fACreateChildControlsOnLoad);
        }

        private void fACreateChildControlsOnLoad(Object pSender, EventArgs pE)
        {
            // EnsureChildControls runs CreateChildControls only if the children have not been
            // created yet, so later calls do nothing.
            base.EnsureChildControls();
        }

        protected override void CreateChildControls()
        {
            // Starts as this control for the table path and is replaced by fFObjectDetails on the
            // details path; the extenders and RenderingFinished receive whichever one is active.
            IObjectAttributesControl controlWithAttributes = this;

            // register validators
            CustomValidator lenghtValidator = new CustomValidator();
            lenghtValidator.ID = "aspPartyLenghtValidator";
            lenghtValidator.ErrorMessage = SR.UserManagement_PartyNameIsTooLong;
            lenghtValidator.EnableClientScript = false;
            lenghtValidator.Display = ValidatorDisplay.Dynamic;
            lenghtValidator.CssClass = "ice_text_error";
            // Server-side only, because client script is disabled; ValidateName fails when
            // PartyName is over 128 characters or cannot be read.
            lenghtValidator.ServerValidate += new ServerValidateEventHandler(this.ValidateName);
            lenghtValidator.ValidationGroup = this.ValidationGroup;

            CustomValidator partyExistsValidator = new CustomValidator();
            partyExistsValidator.ID = "aspPartyExistsValidator";
            partyExistsValidator.ErrorMessage = SR.UserManagement_PartyAlreadyExists;
            partyExistsValidator.EnableClientScript = false;
            partyExistsValidator.Display = ValidatorDisplay.Dynamic;
            partyExistsValidator.CssClass = "ice_text_error";
            // Fails only when a new party's name is already taken in the repository; existing
            // parties are not checked.
            partyExistsValidator.ServerValidate += new ServerValidateEventHandler(this.ValidatePartyExists);
            partyExistsValidator.ValidationGroup = this.ValidationGroup;

            CustomValidator goodNameValidator = new CustomValidator();
            goodNameValidator.ID = "aspPartyGoodNameValidator";
            goodNameValidator.ErrorMessage = SR.UserManagement_PartyNameContainsInvalidCharacters;
            goodNameValidator.EnableClientScript = false;
            goodNameValidator.Display = ValidatorDisplay.Dynamic;
            goodNameValidator.CssClass = "ice_text_error";
            goodNameValidator.ServerValidate += new ServerValidateEventHandler(this.ValidateGoodName);
            goodNameValidator.ValidationGroup = this.ValidationGroup;

            // Reached when the parameterless constructor was used and PartyObjType or PartyObject
            // was set through properties. If both are set, the object wins, because it is assigned
            // second.
            if (fFObjectDetails == null)
            {
                if (fFPartyObjType != null)
                {
                    fFObjectDetails = new ObjectDetailsControl(fFPartyObjType);
                    fFObjectDetails.ExcludedAttributes.AddRange(this.ExcludedAttributes);  // Copy to avoid propagation of changes into the detail control
                }
                if (fFPartyObject != null)
                {
                    fFObjectDetails = new ObjectDetailsControl(fFPartyObject);
                    fFObjectDetails.ExcludedAttributes.AddRange(this.ExcludedAttributes);  // Copy to avoid propagation of changes into the detail control
                }
            }

            // With neither a type nor an object, any details control is dropped and the built-in
            // table is used instead.
            if (fFPartyObjType == null && fFPartyObject == null)
            {
                fFObjectDetails = null;
            }

            if (fFObjectDetails != null)
            {
                fFObjectDetails.ValidationGroup = this.ValidationGroup;
            }

            // Validators are added ahead of the table or details control, so their messages render
            // above them.
            this.Controls.Add(lenghtValidator);
            this.Controls.Add(goodNameValidator);
            this.Controls.Add(partyExistsValidator);

            if (fFObjectDetails == null)
            {
                fFDetailsTable = new IceNetTable("ice_details", 0, 0);

                Table table = fFDetailsTable;
                // The table takes the width of this control.
                table.Width = this.Width;

                // the type row
                TableRow row = new TableRow();
                table.Controls.Add(row);

                TableCell cell = new TableCell();
                cell.CssClass = "ice_details";
                row.Controls.Add(cell);
                // Compares by name across two enum types, PartyType and AclTreeNodeType; a value
                // whose name matches none of the three leaves the cell empty.
                if (this.PartyType.ToString() == AclTreeNodeType.Role.ToString())
                {
                    cell.Controls.Add(new IceNetSpan(IceNetTexts.Role, IceNetStyleClass.Bold));
                }
                else if (this.PartyType.ToString() == AclTreeNodeType.Group.ToString())
                {
                    cell.Controls.Add(new IceNetSpan(IceNetTexts.Group, IceNetStyleClass.Bold));
                }
                else if (this.PartyType.ToString() == AclTreeNodeType.User.ToString())
                {
                    cell.Controls.Add(new IceNetSpan(IceNetTexts.User, IceNetStyleClass.Bold));
                }

                cell = new TableCell();
                cell.CssClass = "ice_details";
                row.Controls.Add(cell);
                // A new party (null) shows an empty bold span next to the type label.
                cell.Controls.Add(new IceNetSpan(fFParty != null ? fFParty.Name : "", IceNetStyleClass.Bold));

                // Every row ends with a third, empty cell in the last-column style; the submit row
                // spans these three columns.
                AddNewCell(row);

                // The editable name box exists only in edit mode; in read-only mode the name
                // appears only in the header row.
                if (!this.ReadOnly)
                {

                    // the name row
                    row = new TableRow();
                    table.Controls.Add(row);

                    cell = new TableCell();
                    
                    cell.CssClass = "ice_details";
                    
                    row.Controls.Add(cell);

                    cell.Text = IceNetTexts.Name;

                    cell = new TableCell();

                    cell.CssClass = "ice_details";
                    
                    row.Controls.Add(cell);

                    fFPartyNameTextBox = new TextBox();
                    // This fixed ID must match ControlToValidate on the required-field validator
                    // below.
                    fFPartyNameTextBox.ID = "party_nametextbox";
                    fFPartyNameTextBox.Width = this.TextBoxWidth;
                    fFPartyNameTextBox.CssClass = "ice_input";
                    cell.Controls.Add(fFPartyNameTextBox);

                    AddNewCell(row);
                
                    // Added to this.Controls before the table, so a missing-name message renders
                    // above it; the "<br />" suffix breaks the line after the message.
                    RequiredFieldValidator nameRequiredFieldValidator2 = new RequiredFieldValidator();
                    nameRequiredFieldValidator2.CssClass = "ice_text_error";
                    nameRequiredFieldValidator2.EnableClientScript = false;
                    nameRequiredFieldValidator2.Display = ValidatorDisplay.Dynamic;
                    nameRequiredFieldValidator2.ControlToValidate = "party_nametextbox";
                    nameRequiredFieldValidator2.ValidationGroup = this.ValidationGroup;
                    nameRequiredFieldValidator2.ErrorMessage = WebTexts.MissingName + "<br />";
                    this.Controls.Add(nameRequiredFieldValidator2);

                }

                
                // the description row
                row = new TableRow();
                table.Controls.Add(row);
                cell = new TableCell();
                cell.CssClass = "ice_details";
                row.Controls.Add(cell);
                cell.Text = IceNetTexts.Description;

                cell = new TableCell();
                cell.CssClass = "ice_details";
                row.Controls.Add(cell);

                // Read-only mode gets a label and edit mode gets a text box; initFields fills
                // whichever one exists.
                if (this.ReadOnly)
                {
                    fFPartyDescriptionLabel = new Label();
                    cell.Controls.Add(fFPartyDescriptionLabel);
                }
                else
                {
                    fFPartyDescriptionTextBox = new TextBox();
                    fFPartyDescriptionTextBox.CssClass = "ice_input";
                    fFPartyDescriptionTextBox.Width = this.TextBoxWidth;
                    cell.Controls.Add(fFPartyDescriptionTextBox);
                }

                AddNewCell(row);

                // Created and changed rows appear only for an existing party, since a new one has
                // no audit data.
                if (fFParty != null)
                {
                    // the creation row
                    row = new TableRow();
                    table.Controls.Add(row);

                    cell = new TableCell();
                    cell.CssClass = "ice_details";
                    row.Controls.Add(cell);
                    cell.Text = this.Html(IceNetTexts.Created);
                    
                    cell = new TableCell();
                    cell.CssClass = "ice_details";
                    row.Controls.Add(cell);
                    // Gives the locally rendered time followed by the user in brackets, for
                    // example "<time> [creator]".
                    cell.Text = DateTimeUtils.RenderLocal(fFParty.CreatedOn) + " [" + fFParty.CreatedBy + "]";

                    AddNewCell(row);

                    // the change row
                    row = new TableRow();
                    table.Controls.Add(row);

                    cell = new TableCell();
                    cell.CssClass = "ice_details";
                    row.Controls.Add(cell);
                    cell.Text = this.Html(IceNetTexts.Changed);
    
                    cell = new TableCell();
                    cell.CssClass = "ice_details";
                    row.Controls.Add(cell);
                    cell.Text = DateTimeUtils.RenderLocal(fFParty.ChangedOn) + " [" + fFParty.ChangedBy + "]";

                    AddNewCell(row);
                }

                if (!this.ReadOnly)
                {
                    // The submit row is always the last row in edit mode, and InsertNewRowsAt
                    // depends on that.
                    addSubmitButtonToTable(table);
                }

                this.Controls.Add(table);
            }
            else
            {
                // On the details path, layout, read-only state, caption and width are copied onto
                // the details control rather than built here.
                fFObjectDetails.ShowBulkAttrsAsMultiline = true;
                fFObjectDetails.ShowAttributes = true;
                fFObjectDetails.ButtonCaption = this.ButtonCaption;


                fFObjectDetails.ReadOnly = this.ReadOnly;
                fFObjectDetails.TextBoxWidth = this.TextBoxWidth;
                // Resolves to the ItemEventArgs overload, which passes the details control's event
                // data on unchanged.
                fFObjectDetails.SubmitButtonClicked += new ButtonClickedEventHandler(fASubmitButtonClick);

                // Created for every party type, aimed at the user type's EmailAddress attribute;
                // the instance is not kept in a field.
                new EmailValidatorExtender(fFObjectDetails, new AttrDefSpec("IceNet.UserManagement.User", "EmailAddress"), SR.UserManagement_InvalidEmailAddress);

                controlWithAttributes = fFObjectDetails;
                this.Controls.Add(fFObjectDetails);
            }

            // an intercepting control that has to check if a user is inactive
            if (this.ShowIsInactive)
            {
                // Attached for any party type, unlike the external id and password extenders,
                // which are limited to users.
                fFUserInactiveExtender = new UserInactiveExtender(controlWithAttributes);
                fFUserInactiveExtender.Party = fFParty;
            }

            // an intercepting control that has to modify the behaviour and presentation of external id attributes
            if (this.ShowExternalId && this.PartyType == PartyType.User)
            {
                // Created only for users; once it exists, PartyExternalId takes its value from it
                // instead of the stored party.
                fFExternalIdExtender = new ExternalIdExtender(controlWithAttributes);
                fFExternalIdExtender.Party = fFParty;
                fFExternalIdExtender.TextBoxWidth = this.TextBoxWidth;
            }

            // an intercepting control that has to modify the behaviour and presentation of password attributes
            if (!this.ReadOnly && this.ShowPassword && PartyType == PartyType.User)
            {
                // Needs edit mode as well, since a password cannot be entered read-only; its own
                // submit button is suppressed so the single submit here serves both.
                fFPasswordControlExtender = new PasswordControlExtender(controlWithAttributes);
                fFPasswordControlExtender.ForceSetExternalAuth = this.ForceSetExternalAuth;
                fFPasswordControlExtender.TableStyle = PasswordControlStyle.Details;
                fFPasswordControlExtender.ShowSubmitButton = false;
                fFPasswordControlExtender.TextBoxWidth = this.TextBoxWidth;
                fFPasswordControlExtender.ValidationGroup = this.ValidationGroup;
            }

            // Runs after every control exists, because initFields writes into the text boxes or
            // label just created.
            initFields();

            if (fFRenderingFinished != null)
            {
                // The sender is the active attribute control, not necessarily this one, so
                // handlers can reach the details control on that path.
                fFRenderingFinished(controlWithAttributes, new EventArgs());
            }
        }

        /// <summary>
        /// On the built-in table path, this fills the name and description controls from the stored
        /// party. When the object-details path is used, those text boxes were never created, so
        /// nothing is filled here.
        /// </summary>
        private void initFields()
        {
            // init fields
            if (fFParty != null && fFObjectDetails == null)
            {
                // In edit mode both text boxes exist, because they were created under the same
                // !ReadOnly conditions.
                if (!this.ReadOnly)
                {
                    fFPartyNameTextBox.Text = fFParty.Name;
                    fFPartyDescriptionTextBox.Text = fFParty.Description;
                }
                else
                {
                    // Read-only mode has no name box, so only the description is filled; the name
                    // is already in the header row.
                    fFPartyDescriptionLabel.Text = this.Html(fFParty.Description);
                }
            }
        }

        /// <summary>
        /// PartyName throws in read-only mode and may be null; any exception, including from
        /// IsGoodPartyName, makes the name invalid.
        /// </summary>
        private void ValidateGoodName(object pSender, ServerValidateEventArgs pArgs)
        {
            try
            {
                pArgs.IsValid = DatabaseUtils.IsGoodPartyName(PartyName);
            }
            catch
            {
                pArgs.IsValid = false;
            }
        }

        private void ValidateName(object pSender, ServerValidateEventArgs pArgs)
        {
            try
            {
                // A 128-character name passes and 129 fails; a null PartyName throws and is
                // treated as invalid.
                pArgs.IsValid = PartyName.Length <= 128;
            }
            catch
            {
                pArgs.IsValid = false;
            }
        }

        /// <summary>
        /// Adds the trailing third cell that keeps every row three columns wide.
        /// </summary>
        private void AddNewCell(TableRow pRow)
        {
            TableCell cell = new TableCell();
            cell.CssClass = "ice_details_lastcolumn";
            pRow.Controls.Add(cell);
        }

        /// <summary>
        /// Setting a party also sets PartyType; assigning PartyType afterwards overrides it.
        /// </summary>
        public IParty Party
        {
            get
            {
                return fFParty;
            }
            set
            {
                fFParty = value;

                // A null party, or one that is none of the three interfaces, leaves the previous
                // PartyType unchanged. Checks run user, then group, then role, so the first
                // interface that matches wins.
                if (fFParty != null)
                {
                    if (fFParty is IUser)
                    {
                        fFPartyType = PartyType.User;
                    }
                    else if (fFParty is IGroup)
                    {
                        fFPartyType = PartyType.Group;
                    }
                    else if (fFParty is IRole)
                    {
                        fFPartyType = PartyType.Role;
                    }
                }
            }
        }

        public IObjType PartyObjType
        {
            get
            {
                return fFPartyObjType;
            }
            set
            {
                fFPartyObjType = value;
            }
        }

        public IObject PartyObject
        {
            get
            {
                return fFPartyObject;
            }
            set
            {
                fFPartyObject = value;
            }
        }

        public PartyType PartyType
        {
            get
            {
                return fFPartyType;
            }
            set
            {
                fFPartyType = value;
            }
        }

        public Unit TextBoxWidth
        {
            get
            {
                return this.fFTextBoxWidth;
            }
            set
            {
                this.fFTextBoxWidth = value;
            }
        }

        public bool ShowIsInactive
        {
            get
            {
                return this.fFShowIsInactive;
            }
            set
            {
                this.fFShowIsInactive = value;
            }
        }

        public bool ShowPassword
        {
            get
            {
                return this.fFShowPassword;
            }
            set
            {
                this.fFShowPassword = value;
            }
        }

        public bool ShowExternalId
        {
            get
            {
                return this.fFShowExternalId;
            }
            set
            {
                this.fFShowExternalId = value;
            }
        }

        public bool ForceSetExternalAuth
        {
            get
            {
                return this.fFForceSetExternalAuth;
            }
            set
            {
                this.fFForceSetExternalAuth = value;
            }
        }

        public string ValidationGroup
        {
            get
            {
                return fFValidationGroup;
            }
            set
            {
                fFValidationGroup = value;
            }
        }

        public ObjectDetailsControl ObjectDetails
        {
            get
            {
                return this.fFObjectDetails;
            }
        }

        /// <summary>
        /// Copied into the details control only when that control is created, so entries added
        /// afterwards do not reach an existing details control.
        /// </summary>
        public GenericCollectionBase<AttrDefSpec> ExcludedAttributes
        {
            get
            {
                if (fFExcludedAttributes == null)
                {
                    fFExcludedAttributes = new GenericCollectionBase<AttrDefSpec>();
                }

                return fFExcludedAttributes;
            }
        }
        
        /// <summary>
        /// The extender's value, if there is one, replaces the stored party's value; a null result
        /// becomes an empty string.
        /// </summary>
        public string PartyExternalId
        {
            get
            {
                string id = null;

                if (fFParty != null)
                {
                    id = fFParty.ExternalId;
                }

                if (fFExternalIdExtender != null)
                {
                    id = fFExternalIdExtender.PartyExternalId;
                }

                if (id == null)
                {
                    return "";
                }
                return id;
            }
        }

        /// <summary>
        /// Same precedence: the inactive extender overrides the stored flag, and with neither the
        /// result is false.
        /// </summary>
        public bool PartyIsInactive
        {
            get
            {
                bool result = false;

                if (fFParty != null)
                {
                    result = fFParty.IsInactive;
                }

                if (fFUserInactiveExtender != null)
                {
                    result = fFUserInactiveExtender.PartyIsInactive;
                }

                return result;
            }
        }

        /// <summary>
        /// Throws in read-only mode. Returns null before child controls exist, or when no
        /// description box was built.
        /// </summary>
        public string PartyDescription
        {
            get
            {
                if (this.ReadOnly)
                {
                    throw new ApplicationException("Property [PartyDescription] is not available in read-only mode.");
                }

                string desc = null;

                if (fFObjectDetails != null)
                {
                    desc = fFObjectDetails.Description;
                }
                else
                {
                    if (fFPartyDescriptionTextBox != null)
                    {
                        desc = fFPartyDescriptionTextBox.Text;
                    }
                }

                return desc;
            }
        }

        /// <summary>
        /// Reads from the details control when present, otherwise from the name box; null before
        /// the name box exists.
        /// </summary>
        public string PartyName
        {
            get
            {
                if (this.ReadOnly)
                {
                    throw new ApplicationException("Property [PartyName] is not available in read-only mode.");
                }

                string name = null;

                if (fFObjectDetails != null)
                {
                    name = fFObjectDetails.Name;
                }
                else
                {
                    if (fFPartyNameTextBox != null)
                    {
                        name = fFPartyNameTextBox.Text;
                    }
                }

                return name;
            }
        }

        /// <summary>
        /// An empty string when no password extender exists, which covers read-only mode, non-users
        /// and ShowPassword off.
        /// </summary>
        public string Password
        {
            get
            {
                if (fFPasswordControlExtender == null)
                {
                    return "";
                }
                return fFPasswordControlExtender.Password;
            }
        }

        /// <summary>
        /// False when no password extender exists, so callers cannot tell "no password chosen"
        /// apart from "password not offered".
        /// </summary>
        public bool NoPassword
        {
            get
            {
                if (fFPasswordControlExtender == null)
                {
                    return false;
                }
                return fFPasswordControlExtender.NoPassword;
            }
        }

        public event EventHandler SubmitButtonClick
        {
            add
            {
                // Builds the combined delegate and swaps it in with CompareExchange, retrying if
                // another thread changed the field in the meantime so no subscription is lost.
                EventHandler handler = fFSubmitButtonClick;
                EventHandler compareHandler;
                do
                {
                    compareHandler = handler;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(compareHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref fFSubmitButtonClick, newHandler, compareHandler);
                } while (handler != (object)compareHandler);
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove.
                EventHandler handler = fFSubmitButtonClick;
                EventHandler compareHandler;
                do
                {
                    compareHandler = handler;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(compareHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref fFSubmitButtonClick, newHandler, compareHandler);
                } while (handler != (object)compareHandler);
            }
        }

        // raised when all child controls have been created
        public event EventHandler RenderingFinished
        {
            add
            {
                // Uses the same lock-free retry loop as SubmitButtonClick; the event is raised at
                // the end of CreateChildControls.
                EventHandler handler = fFRenderingFinished;
                EventHandler comparedHandler;
                do
                {
                    comparedHandler = handler;
                    EventHandler newHandler = (EventHandler)Delegate.Combine(comparedHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref fFRenderingFinished, newHandler, comparedHandler);
                } while (handler != (object)comparedHandler);
            }
            remove
            {
                EventHandler handler = fFRenderingFinished;
                EventHandler comparedHandler;
                do
                {
                    comparedHandler = handler;
                    EventHandler newHandler = (EventHandler)Delegate.Remove(comparedHandler, value);
                    handler = System.Threading.Interlocked.CompareExchange<EventHandler>(ref fFRenderingFinished, newHandler, comparedHandler);
                } while (handler != (object)comparedHandler);
            }
        }

        /// <summary>
        /// Null on the details path and before child controls are created.
        /// </summary>
        public IceNetTable Table
        {
            get
            {
                return fFDetailsTable;
            }
        }

        public IAttrDef GetAttribute(TableRow pRow)
        {
            // Rows of the built-in table carry no attribute definitions, so no row maps to one.
            return null;
        }

        public Control GetValueControl(TableRow pRow)
        {
            return null;
        }

        public int InsertNewRowsAt
        {
            get
            {
                // Reads fFDetailsTable, which is only created on the table path.
                if (this.ReadOnly)
                {
                    return fFDetailsTable.Rows.Count;
                }
                else
                {
                    // In edit mode the last row holds the submit button, so with 5 rows new rows
                    // go in at index 4, just above it.
                    return fFDetailsTable.Rows.Count - 1;   // One before the submit button
                }
            }
        }

        public TableCell CreateOrGetPickerCell(TableRow pRow)
        {
            return null;
        }

        public string TypeName
        {
            get
            {
                // The built-in table has no object type name to report.
                return null;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return this.fFReadOnly;
            }
            set
            {
                this.fFReadOnly = value;
            }
        }

        void addSubmitButtonToTable(Table pTable)
        {
            TableRow row = new TableRow();
            pTable.Controls.Add(row);

            TableCell cell = new TableCell();
            cell.CssClass = "ice_details";
            // Spans the three columns every other row uses.
            cell.ColumnSpan = 3;
            row.Controls.Add(cell);

            fFSubmitButton = new Button();
            fFSubmitButton.CssClass = "ice_input";
            fFSubmitButton.Text = this.ButtonCaption;
            // Sharing the validation group means a click runs this control's server validators
            // before the page reports IsValid.
            fFSubmitButton.ValidationGroup = this.ValidationGroup;
            fFSubmitButton.Click += new EventHandler(fASubmitButtonClick);
            cell.Controls.Add(fFSubmitButton);
        }

        private void ValidatePartyExists(object pSender, ServerValidateEventArgs pArgs)
        {
            try
            {
                // Only a new party (none assigned, or an empty Id) is checked; for an existing
                // party the arguments are left untouched.
                if (fFParty == null || string.IsNullOrEmpty(fFParty.Id))
                {
                    pArgs.IsValid = true;
                    IParty party;
                    // A name already found in the repository marks the name invalid; an exception,
                    // such as PartyName in read-only mode, does too, through the catch.
                    if (this.Repository.TryGetPartyByName(this.PartyName, out party))
                    {
                        pArgs.IsValid = false;
                    }
                }
            }
            catch
            {
                pArgs.IsValid = false;
            }
        }

        /// <summary>
        /// Handles the details control's click and raises SubmitButtonClick with this control as
        /// sender, keeping the ItemEventArgs.
        /// </summary>
        private void fASubmitButtonClick(object pSender, ItemEventArgs pE)
        {
            if (fFSubmitButtonClick != null)
            {
                fFSubmitButtonClick(this, pE);
            }
        }

        /// <summary>
        /// Handles the built-in table's button click and raises the same event.
        /// </summary>
        private void fASubmitButtonClick(object pSender, EventArgs pE)
        {
            if (fFSubmitButtonClick != null)
            {
                fFSubmitButtonClick(this, pE);
            }
        }
    }
}
