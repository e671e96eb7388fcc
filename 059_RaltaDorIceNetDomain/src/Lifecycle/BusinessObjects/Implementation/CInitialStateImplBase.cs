using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation; 
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
	/// <summary>
	/// Generated base C# interface implementation.
	/// </summary>
	public abstract class CInitialStateImplBase : CObjectImplBase, IInitialStateBase
	{
		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public CInitialStateImplBase( IRepository pRepository, IObjectImpl pObject ) : base( pRepository, pObject )
		{
		}

		/// <summary>
		/// Set Attributes.
		/// </summary>
		/// <param name="pAttributes">Specifies InitialState InitialStateAttributeSet.</param>
		public void SetAttributes( InitialStateAttributeSet pAttributes )
		{
			// Id is not defined writable.  Check that Id has not changed and is not empty.
			if( !string.IsNullOrEmpty( pAttributes.Id ) && pAttributes.Id != this.Id )
				ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate( this.Id, pAttributes.Id );

			// A null or empty name never overwrites the current name, so this method cannot clear
			// a name.
			if( !string.IsNullOrEmpty( pAttributes.Name ) && this.Name != pAttributes.Name )
				this.Name = pAttributes.Name;
			// Description is checked only against null: an empty string clears the description,
			// while null leaves it as it is.
			if( pAttributes.Description != null && this.Description != pAttributes.Description )
				this.Description = pAttributes.Description;

			var lAttributeValues = new AttrValue[] {
			};

			// Retrieve attribute definitions and set attribute values.
			var lObjType = this.Repository.GetObjTypeByName( "IceNet.Lifecycle.InitialState" );
			var lAttrDefs = lObjType.GetAttrDefs( true );

			base.SetAttrValues( lAttributeValues );
		}

		/// <summary>
		/// Get Attributes.
		/// </summary>
		/// <returns>Returns InitialState InitialStateAttributeSet.</returns>
		public InitialStateAttributeSet GetAttributes()
		{
			var lAttributes = new InitialStateAttributeSet();
			var lAttrs = base.GetAttrValues();

			lAttributes.Id = this.Id;
			lAttributes.Name = this.Name;
			lAttributes.Description = this.Description;

			return lAttributes;
		}

	} // CInitialStateImplBase

} // Lifecycle.BusinessObjects.Implementation
