/*
 * Wraps a RelTypeUnits repository object, which carries only Id, Name and Description, and manages
 * its forward RelTypeHasAttrUnits links to RelAttrUnit objects as a collection. Each collection
 * member re-reads the current links from the base class, so its result reflects the repository at
 * call time. Items are matched by Id rather than by reference. The RelAttrUnit side reads the same
 * links in the reverse direction.
 */
namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Implementation
{
	using System;
	using RaltaDor.IceNet.Core.Model;
	using RaltaDor.IceNet.Sdk.Utils;
	using RaltaDor.IceNet.Core.Model.Implementation;
	using RaltaDor.IceNet.Sdk.Implementation;

	public abstract class CRelTypeUnitsImplBase :
        CObjectImplBase,
        IRelTypeUnitsBase
    {
        public CRelTypeUnitsImplBase(IRepository pRepository, IObjectImpl pObject) :
            base(pRepository, pObject)
        { }
        
        /// <summary>
        /// Same Id, Name and Description rules as the other SetAttributes methods. This type has no
        /// attributes of its own, so an empty value array is passed to SetAttrValues.
        /// </summary>
        public void SetAttributes(RelTypeUnitsAttributeSet pAttributes)
        {
            // Id
            if (!String.IsNullOrEmpty (pAttributes.Id) && pAttributes.Id != base.Id)
                ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate (this.Id, pAttributes.Id);

            // Name
            if (!String.IsNullOrEmpty (pAttributes.Name) && this.Name != pAttributes.Name)
                this.Name = pAttributes.Name;

            // Description
            if (pAttributes.Description != null && this.Description != pAttributes.Description)
                this.Description = pAttributes.Description;

            AttrValue[] values = new AttrValue[]{};
            IAttrDef[] attrdefs = base.Repository.GetObjTypeByName ("IceNet.UnitOfMeasurement.RelTypeUnits").GetAttrDefs (true); 
            
            base.SetAttrValues(values);
        }

        public RelTypeUnitsAttributeSet GetAttributes()
        {
            RelTypeUnitsAttributeSet result = new RelTypeUnitsAttributeSet();
            AttrValue[] values = base.GetAttrValues ();
            result.Id = base.Id;
            result.Name = base.Name;
            result.Description = base.Description;
            
            return result;
        }
        
        /// <summary>
        /// Builds a new array on each read, with one entry per forward link in the order
        /// GetRelationships returns them; it is empty when no links exist.
        /// </summary>
        public IRelAttrUnit[] RelTypeHasAttrUnits
        {
            get
            {
                IRelationship[] rels = base.GetRelationships ("IceNet.UnitOfMeasurement.RelTypeHasAttrUnits", RelDirection.Forward);
                IRelAttrUnit[] result = new IRelAttrUnit[rels.Length];
                for(int i=0; i<rels.Length; i++)
                    result[i] = rels[i].ObjectTo.Cast<IRelAttrUnit>();
                return result;
            }
        }

        /// <summary>
        /// Creates a link from this object to pItem without looking for an existing one, so two
        /// calls give two links to the same item.
        /// </summary>
        public IRelationship AddRelTypeHasAttrUnits(IRelAttrUnit pItem)
        {
            return base.Repository.GetRelTypeByName ("IceNet.UnitOfMeasurement.RelTypeHasAttrUnits").CreateRelationship (this, pItem, "");
        }

        /// <summary>
        /// Destroys every link whose target Id equals pItem's Id and returns how many were
        /// destroyed. For example, it returns 2 if the item was added twice and 0 if it was never
        /// linked.
        /// </summary>
        public int RemoveRelTypeHasAttrUnits(IRelAttrUnit pItem)
        {
            IRelationship[] rels = base.GetRelationships ("IceNet.UnitOfMeasurement.RelTypeHasAttrUnits", RelDirection.Forward);
            int count = 0;
            foreach(IRelationship rel in rels)
            {
                if (rel.ObjectTo.Id == pItem.Id)
                {
                    rel.Destroy();
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Destroys each forward link found at call time.
        /// </summary>
        public void ClearRelTypeHasAttrUnits()
        {
            IRelationship[] rels = base.GetRelationships ("IceNet.UnitOfMeasurement.RelTypeHasAttrUnits", RelDirection.Forward);
            foreach(IRelationship rel in rels)
                    rel.Destroy();
        }

        /// <summary>
        /// Returns true at the first link whose target Id matches pItem's Id.
        /// </summary>
        public bool ContainsRelTypeHasAttrUnits(IRelAttrUnit pItem)
        {
            IRelationship[] rels = base.GetRelationships ("IceNet.UnitOfMeasurement.RelTypeHasAttrUnits", RelDirection.Forward);
            foreach (IRelationship rel in rels)
                if (rel.ObjectTo.Id == pItem.Id)
                    return true;
            return false;
        }
    }
}
