using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Web.UI;
using WebControls = System.Web.UI.WebControls;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web;
using System.Web.UI;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Domain.Development.Web.UI.Components;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
	using Controls = RaltaDor.IceNet.Web.UI.Controls;

	/// <summary>
	/// Summary description for ObjTypeCreatePageControl.
	/// </summary>
	public class ObjTypeCreatePageControl : ModelManagmentControl
	{
		#region Controls

		private Controls.ActionBox _controlActionBox;
		private Controls.ActionBoxItem _controlBackItem;
		private WebControls.Label _controlLabelTitle;
		private WebControls.Label _controlLabelWarning;

		private ObjTypeControl _objTypeControl;

		private Controls.BreadCrumb _breadCrumb;

		private WebControls.CustomValidator _validatorTypeExists;

		#endregion // Controls

		#region Properties

		private string _backUrl;
		/// <summary>
		/// Gets or sets the url the control will redirect back when back action is executed.
		/// </summary>
		/// <value>The back URL.</value>
		public string BackUrl
		{
			get {return _backUrl;}
			set 
			{
				if( IceNetWebControl.Nvl( _backUrl, "" ).CompareTo( IceNetWebControl.Nvl( value, "" ) ) != 0 )
				{
					this.ChildControlsCreated = false;
				}				
				_backUrl = value;
			}
		}

		/// <summary>
		/// Gets the title of the ObjTypeCreatePageControl.
		/// </summary>
		/// <remarks>The title is the text that is shown above the ObjTypeControl.</remarks>
		public string Title
		{
			get 
			{	
				this.EnsureChildControls();
				if( string.IsNullOrEmpty( _controlLabelTitle.Text ) )
				{
					// The default title is applied lazily, only when nothing set the label text
					// before it is first read.
					_controlLabelTitle.Text = WebTexts.CreateItem( IceNetTexts.ObjType ) + "...";
				}
				return _controlLabelTitle.Text; 
			}
		}

		private IObjType _superObjType;
		/// <summary>
		/// Gets or sets the selected superObjType.
		/// </summary>
		/// <value>The ObjType ID.</value>
		public IObjType SuperObjType
		{
			get {return _superObjType;}
			set 
			{
				// Setting a supertype also moves the target package to that supertype's package. A
				// null value throws here.
				this.ChildControlsCreated = false;
				_superObjType = value;
				_selectedPackage = _superObjType.Package;
			}
		}

		private IPackage _selectedPackage;
		/// <summary>
		/// Gets or sets the package where the selected package will be created.
		/// </summary>
		/// <value>The package id.</value>
		public IPackage SelectedPackage
		{
			get {return _selectedPackage;}
			set 
			{
				this.ChildControlsCreated = false;
				_selectedPackage = value;
			}
		}

		private string[] _visiblePackages;
		/// <summary>
		/// Gets or sets a list of package's dBNames that are visible in the package dropdown. If no list is provided, all packages are visible.
		/// </summary>
		/// <value>The list of package's dbNames.</value>
		public string[] VisiblePackegesNames
		{
			get {return _visiblePackages;}
			set 
			{
				this.ChildControlsCreated = false;
				_visiblePackages = value;
			}
		}

		private Dictionary<string, IObjType> _allowedSuperTypes;
		/// <summary>
		/// Gets or sets a list of ObjTypes that are allowed for the new object.
		/// </summary>
		/// <value>The list of ObjType dbNames.</value>
		public IObjType[] AllowedSuperTypes
		{
			get 
			{	
				IObjType[] returnArray = null;
				if( this._allowedSuperTypes != null )
				{
					returnArray = new IObjType[ this._allowedSuperTypes.Values.Count ];
					_allowedSuperTypes.Values.CopyTo( returnArray, 0 );
				}
				return returnArray; 
			}
			set 
			{
				this.ChildControlsCreated = false;
				// The dictionary is always replaced, so assigning null clears the allowed list and
				// every supertype becomes allowed again. Duplicate names throw.
				this._allowedSuperTypes = new Dictionary<string, IObjType>();
				if( value != null ) 
				{
					foreach( IObjType objType in value ) 
					{
						_allowedSuperTypes.Add( objType.Name, objType );
					}
				}
			}
		}

		#endregion // Public properties

		#region Construction

		/// <summary>
		/// Perform the layout of the ObjTypeCreatePageControl.
		/// Inherit from the Control class and Control.CreateChildControls to understand how to use
		/// this method.
		/// </summary>
		protected override void CreateChildControls()
		{
			string superType = string.Empty;
			// A disallowed supertype does not hide the form. It shows a warning and makes the
			// inner control read-only.
			bool isAllowed = this.CheckIsAllowed( out superType );
			if( !isAllowed ) 
			{
				_controlLabelWarning = new RaltaDor.IceNet.Web.UI.Controls.IceNetLabel( SR.Development_YouAreNotAllowedToCreateSubTypeOfType( superType ), RaltaDor.IceNet.Web.UI.Controls.IceNetStyleClass.Error );
			}

			// breadcrumb
			if( _superObjType != null )
			{
				_breadCrumb = new ModelBreadCrumbBuilder( this.Page ).Build( _superObjType );
			}
			else
			{
				_breadCrumb = new ModelBreadCrumbBuilder( this.Page ).Build( _selectedPackage );
			}
			this.Controls.Add( _breadCrumb );

			// default Title
			_controlLabelTitle = new WebControls.Label();
			_controlLabelTitle.CssClass = "ice_text_title";
			this.Controls.Add( _controlLabelTitle );

			// action box
			_controlActionBox = new Controls.ActionBox();
			_controlActionBox.Title = WebTexts.Actions;
			_controlBackItem = new Controls.ActionBoxItem( WebTexts.Back, _backUrl );
			_controlActionBox.Items.Add( _controlBackItem );
			this.Controls.Add( _controlActionBox );

			// ObjTypeControl			
			_objTypeControl = new  ObjTypeControl();
			_objTypeControl.VisiblePackegesNames = this.VisiblePackegesNames;
			// The read-only mode of the inner control follows the permission result, so it offers
			// no commit button when creation is not allowed.
			_objTypeControl.ReadOnly = ! isAllowed;
			// A SelectedPackage or SuperObjType must be set before the children are built, because
			// a null package throws here.
			_objTypeControl.PackageName = _selectedPackage.Name;
			_objTypeControl.SubmitButtonClicked += new EventHandler(ObjectTypeCreateControl_SubmitButtonClicked);
			this.Controls.Add( _objTypeControl );		
			
			
			_validatorTypeExists = new WebControls.CustomValidator();
			_validatorTypeExists.ID = "cvExists";
			_validatorTypeExists.ErrorMessage = SR.Development_ObjectTypeWithTheSameNameAlreadyExists;
			_validatorTypeExists.Display = WebControls.ValidatorDisplay.None;
			_validatorTypeExists.ServerValidate +=new WebControls.ServerValidateEventHandler(ValidateTypeExists);			
			this.Controls.Add( _validatorTypeExists );
		}

		private void ValidateTypeExists(object source, WebControls.ServerValidateEventArgs e)
		{
			// Name is the unqualified text box value, while stored type names carry the "Package."
			// prefix. The lookup therefore adds the chosen package's prefix to the name.
			string name = _objTypeControl.PackageName + "." + _objTypeControl.Name;
			IObjType existingObjType;
			e.IsValid = ! this.Repository.TryGetObjTypeByName( name, out existingObjType );
		}

		// checks if no allowed supertypes are set, or if the supertype or one of its supertypes is among them
		private bool CheckIsAllowed( out string superObjTypeName ) 
		{
			// Without a supertype, "Core.Object" is checked as the implied root type.
			superObjTypeName = ( _superObjType != null )?_superObjType.Name : "Core.Object";
			bool isAllowed = true;

			if( this._allowedSuperTypes != null && this._allowedSuperTypes.Count > 0 )
			{
				isAllowed = this._allowedSuperTypes.ContainsKey( superObjTypeName );

				if( ! isAllowed )
				{
					// When the type itself is not allowed, each of its ancestors is tested. One
					// allowed ancestor is enough to permit the subtype.
					IObjType superType = this.Repository.GetObjTypeByName( superObjTypeName );
					foreach( IObjType supersupersuperType in ModelUtils.GetAllSupertypes(  superType ) )
					{
						if( _allowedSuperTypes.ContainsKey( supersupersuperType.Name ) )
						{
							isAllowed = true;
							break;
						}
					}
				}
			}
			return isAllowed;
		}
		
		#region Event handlers

		private void ObjectTypeCreateControl_SubmitButtonClicked(object sender, EventArgs e)
		{
			// The check runs again on submit, because the posted package and the permissions may
			// differ from those at render time.
			if( ! this.Page.IsValid ) 
				return;

			IPackage package = this.Repository.GetPackageByName( _objTypeControl.PackageName );
			
			this.CheckAuth( ModelAdminActions.ObjTypeCreate, package.Id );
			
			string backUrl = this.BackUrl;

			string superType = string.Empty;;
			// The check runs again on submit, because the posted package and the permissions may
			// differ from those at render time.
			if( ! this.CheckIsAllowed( out superType ) ) 
			{
				throw new ApplicationException( SR.Development_YouAreNotAllowedToCreateSubTypeOfType( superType ) );
			}

			// Creating the type and adding the supertype run in one transaction, so a failed
			// supertype link leaves no orphan type behind.
			Repository.ExecuteTransaction(delegate
            {
				IObjType newObjType = _objTypeControl.CreateObjType( package );
				backUrl = UrlUtils.GetUrlWithParam(backUrl, "otid", newObjType.Id);
				// Core.Object is the implied root, so no explicit supertype link is added for it.
				if( _superObjType != null && ! _superObjType.Name.Equals( "Core.Object" ) ) 
					newObjType.AddSupertype( _superObjType );
			});

			//redirect bact to parameter url
			this.Page.Response.Redirect( backUrl );

		}

		#endregion // Event handlers

		#endregion // Construction

		#region Rendering

		/// <summary>
		/// This code generates a template for table layout.
		/// Override this methods to implement each child's individual layout style.
		/// </summary>
		/// <param name="writer">The writer.</param>
		protected override void Render(HtmlTextWriter writer)
		{
			_breadCrumb.RenderControl( writer );

			writer.AddAttribute( HtmlTextWriterAttribute.Cellspacing, "0" );
			writer.AddAttribute( HtmlTextWriterAttribute.Class, "ice_objectdetails");
			writer.AddStyleAttribute( HtmlTextWriterStyle.Width, "100%" );
			writer.RenderBeginTag( HtmlTextWriterTag.Table );
			writer.AddStyleAttribute( HtmlTextWriterStyle.VerticalAlign, "top" );
			writer.RenderBeginTag( HtmlTextWriterTag.Tr );
			
			// View
			writer.AddAttribute( HtmlTextWriterAttribute.Class, "ice_objectdetails");
			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			// trigger title evaluation
			string title = this.Title;
			_controlLabelTitle.RenderControl( writer );
			if( _controlLabelWarning != null ) 
			{
				writer.RenderBeginTag(System.Web.UI.HtmlTextWriterTag.Br);
				writer.RenderEndTag();
				_controlLabelWarning.RenderControl( writer );
			}
			_objTypeControl.RenderControl( writer );
			writer.RenderEndTag();

			// Actions
			writer.AddAttribute( HtmlTextWriterAttribute.Class, "ice_objectdetails_lastcolumn");
			writer.AddAttribute( HtmlTextWriterAttribute.Align, "right" );
			writer.RenderBeginTag( HtmlTextWriterTag.Td );
			_controlActionBox.RenderControl( writer );
			writer.RenderEndTag();
			writer.RenderEndTag();
			writer.RenderEndTag();
		}

		#endregion
	}
}
