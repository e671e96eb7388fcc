using System.Linq;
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
	public abstract class CLifecycleableImplBase : CObjectImplBase, ILifecycleableBase
	{
		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public CLifecycleableImplBase( IRepository pRepository, IObjectImpl pObject ) : base( pRepository, pObject )
		{
		}

		/// <summary>
		/// Set Attributes.
		/// </summary>
		/// <param name="pAttributes">Specifies Lifecycleable LifecycleableAttributeSet.</param>
		public void SetAttributes( LifecycleableAttributeSet pAttributes )
		{
			// Id is not defined writable.  Check that Id has not changed and is not empty.
			if( !string.IsNullOrEmpty( pAttributes.Id ) && pAttributes.Id != this.Id )
				ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate( this.Id, pAttributes.Id );

			// A null or empty name never overwrites the current name.
			if( !string.IsNullOrEmpty( pAttributes.Name ) && this.Name != pAttributes.Name )
				this.Name = pAttributes.Name;
			// Only null leaves the description unchanged; an empty string clears it.
			if( pAttributes.Description != null && this.Description != pAttributes.Description )
				this.Description = pAttributes.Description;

			var lAttributeValues = new AttrValue[] {
			};

			// Retrieve attribute definitions and set attribute values.
			var lObjType = this.Repository.GetObjTypeByName( "IceNet.Lifecycle.Lifecycleable" );
			var lAttrDefs = lObjType.GetAttrDefs( true );

			base.SetAttrValues( lAttributeValues );
		}

		/// <summary>
		/// Get Attributes.
		/// </summary>
		/// <returns>Returns Lifecycleable LifecycleableAttributeSet.</returns>
		public LifecycleableAttributeSet GetAttributes()
		{
			var lAttributes = new LifecycleableAttributeSet();
			var lAttrs = base.GetAttrValues();

			lAttributes.Id = this.Id;
			lAttributes.Name = this.Name;
			lAttributes.Description = this.Description;

			return lAttributes;
		}

		#region Properties

		#region LifecycleableState

		/// <summary>
		/// Get the lifecycle state of this lifecycleable.
		/// </summary>
		/// <remarks>
		/// Get returns null if this lifecyclable has not been assigned a Lifecycle.
		/// </remarks>
		public RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.IState LifecycleableState
		{
			get
			{
				var lReturnValue = (RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.IState)null;
				var lRelationships = base.GetRelationships( "IceNet.Lifecycle.LifecycleableState", RelDirection.Forward );
				// At most one state link is allowed. None gives null, and more than one throws
				// instead of picking one.
				if( lRelationships.Length == 1 )
					lReturnValue = lRelationships[0].ObjectTo.Cast<RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.IState>();
				else if( lRelationships.Length > 1 )
					ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference( base.Id, base.ObjType.Name, "IceNet.Lifecycle.State", "IceNet.Lifecycle.LifecycleableState", RaltaDor.IceNet.Core.Model.RelDirection.Forward );
				return lReturnValue;
			}
			set
			{
				var lRelType = base.Repository.GetRelTypeByName( "IceNet.Lifecycle.LifecycleableState" );
				// The existing link is destroyed before a new one is created, so the state is
				// replaced, not added. With two or more links, the setter throws before changing
				// anything.
				var lRelationships = base.GetRelationships( "IceNet.Lifecycle.LifecycleableState", RelDirection.Forward );
				if( lRelationships.Length == 1 )
					lRelationships[0].Destroy();
				else if( lRelationships.Length > 1 )
					ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference( base.Id, base.ObjType.Name, "IceNet.Lifecycle.State", "IceNet.Lifecycle.LifecycleableState", RaltaDor.IceNet.Core.Model.RelDirection.Forward );
				// Assigning null only removes the current state link.
				if( value != null )
					lRelType.CreateRelationship( this, value );
			}
		}

		#endregion /* LifecycleableState */

		#endregion /* Properties */

	} // CLifecycleableImplBase

} // Lifecycle.BusinessObjects.Implementation
