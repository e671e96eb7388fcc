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
	public abstract class CLifecycleImplBase : CObjectImplBase, ILifecycleBase
	{
		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public CLifecycleImplBase( IRepository pRepository, IObjectImpl pObject ) : base( pRepository, pObject )
		{
		}

		/// <summary>
		/// Set Attributes.
		/// </summary>
		/// <param name="pAttributes">Specifies Lifecycle LifecycleAttributeSet.</param>
		public void SetAttributes( LifecycleAttributeSet pAttributes )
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
			var lObjType = this.Repository.GetObjTypeByName( "IceNet.Lifecycle.Lifecycle" );
			var lAttrDefs = lObjType.GetAttrDefs( true );

			base.SetAttrValues( lAttributeValues );
		}

		/// <summary>
		/// Get Attributes.
		/// </summary>
		/// <returns>Returns Lifecycle LifecycleAttributeSet.</returns>
		public LifecycleAttributeSet GetAttributes()
		{
			var lAttributes = new LifecycleAttributeSet();
			var lAttrs = base.GetAttrValues();

			lAttributes.Id = this.Id;
			lAttributes.Name = this.Name;
			lAttributes.Description = this.Description;

			return lAttributes;
		}

		#region Properties

		#region LifecycleStates

		/// <summary>
		/// Get the states associated with this Lifecycle.
		/// </summary>
		public RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.IState[] LifecycleStates
		{
			get
			{
				// The lifecycle is the From end and each state the To end. The array follows
				// relationship order, which InsertLifecycleStates can change.
				var lRelationships = base.GetRelationships( "IceNet.Lifecycle.LifecycleStates", RelDirection.Forward );

				var lReturnValue = new RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.IState[lRelationships.Length];
				for( int i = 0; i < lRelationships.Length; i++ )
					lReturnValue[i] = lRelationships[i].ObjectTo.Cast<RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.IState>();

				return lReturnValue;
			}
		}

		/// <summary>
		/// Add a new relationship to the LifecycleStates property.
		/// </summary>
		/// <param name="pItem">Target object.</param>
		/// <returns>New relationship.</returns>
		public IRelationship AddLifecycleStates( IState pItem )
		{
			// The new link goes wherever the repository places new relationships; use
			// InsertLifecycleStates to choose a position.
			return base.Repository.GetRelTypeByName( "IceNet.Lifecycle.LifecycleStates" ).CreateRelationship( this, pItem );
		}

		/// <summary>
		/// Add a new relationship to the LifecycleStates property at by index.
		/// </summary>
		/// <param name="index">Zero-based index of the relationship being inserted.</param>
		/// <param name="pItem">Target object.</param>
		/// <returns>New relationship.</returns>
		public IRelationship InsertLifecycleStates( int index, IState pItem )
		{
			// The link is created first and then moved to the zero-based index among this
			// lifecycle's outgoing LifecycleStates links.
			var lRelationship = base.Repository.GetRelTypeByName( "IceNet.Lifecycle.LifecycleStates" ).CreateRelationship( this, pItem );
			base.SetRelationshipIndex( RelDirection.Forward, lRelationship, index );
			return lRelationship;
		}

		/// <summary>
		/// Remove relationships to the item.
		/// </summary>
		/// <param name="pItem">BusinessObject to remove.</param>
		/// <returns>Count of BusinessObjects removed.</returns>
		public int RemoveLifecycleStates( IState pItem )
		{
			var lRelationships = this.GetRelationships( "IceNet.Lifecycle.LifecycleStates", RelDirection.Forward );
			var lCount = 0;
			foreach( var lRelationship in lRelationships ) {
				// States are matched by Id, so every duplicate link is destroyed and counted. Zero
				// means nothing matched.
				if( lRelationship.ObjectTo.Id == pItem.Id ) {
					lRelationship.Destroy();
					lCount++;
			} } // foreach
			return lCount;
		}

		/// <summary>
		/// Clear relationships to this LifecycleStates property values.
		/// </summary>
		public void ClearLifecycleStates()
		{
			var lRelationships = this.GetRelationships( "IceNet.Lifecycle.LifecycleStates", RelDirection.Forward );
			foreach( var lRelationship in lRelationships ) {
					// Only the links are destroyed and the states remain as objects, unlike
					// DeleteLifecycle, which deletes each state.
					lRelationship.Destroy();
			} // foreach
		}

		/// <summary>
		/// Returns True if this item contains the specified value.
		/// </summary>
		/// <param name="pItem">BusinessObject to search for.</param>
		/// <returns>True iff at least one instance of the value is found.</returns>
		public bool ContainsLifecycleStates( IState pItem )
		{
			var lRelationships = this.GetRelationships( "IceNet.Lifecycle.LifecycleStates", RelDirection.Forward );
			foreach( var lRelationship in lRelationships ) {
				// Returns at the first link whose state has the same Id.
				if( lRelationship.ObjectTo.Id == pItem.Id )
					return true;
			} // foreach
			return false;
		}

		#endregion /* LifecycleStates */

		#endregion /* Properties */

	} // CLifecycleImplBase

} // Lifecycle.BusinessObjects.Implementation
