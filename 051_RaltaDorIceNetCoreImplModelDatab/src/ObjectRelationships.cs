/*
 * Caches and reorders one owner object's relationships, kept separately for each direction.
 * GetRelationships(direction) reads every relationship of the owner's object type in that
 * direction from storage. It stores the list in FromRelationships or ToRelationships and sets the
 * matching Loaded flag, so later calls and the type-filtered lookups read the cache. While a
 * direction is not loaded, a typed lookup asks the rel type itself through ywyqhc.
 * SetRelationshipPosition and SetRelationshipOrder check a new order against the current
 * relationships and write positions through yempfr. AddCachedRelationship and
 * RemoveCachedRelationship keep the cached lists in step with changes made elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

using Object=System.Object;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
	public class ObjectRelationships
	{
		public aqdjtp OwnerObject;
		/// <summary>
		/// Only GetRelationships(direction) sets these flags; while a flag is false its list is
		/// ignored by the lookups and storage is queried instead.
		/// </summary>
		public Boolean FromLoaded=false;
		public Boolean ToLoaded=false;
		public List<aqdjtq> FromRelationships=new List<aqdjtq>();
		public List<aqdjtq> ToRelationships=new List<aqdjtq>();

		public ObjectRelationships (aqdjtp pObject)
		{
			this.OwnerObject=pObject;
		}

		public void Release()
		{
			this.FromRelationships=null;
			this.ToRelationships=null;
		}

		/// <summary>
		/// Resolves the name through the owner's repository (nksgpc.yempfs) and defers to the
		/// IRelType overload; the same pattern holds for the other string overloads.
		/// </summary>
		public IRelationship GetRelationship(String relTypeName, RelDirection direction)
		{
			return this.GetRelationship(((IRepository)this.OwnerObject.nksgpc.yempfs).GetRelTypeByName(relTypeName),direction);
		}

		public IRelationship GetRelationship(IRelType pRelType, RelDirection direction)
		{
			IRelationship pResult;
			// If nothing is found, qwqhkm.gpnwdh gets the owner id, type name and direction;
			// should it return, pResult is still null.
			if (!this.TryGetRelationship(pRelType,direction,out pResult))
			{
				qwqhkm.gpnwdh(null,((IObject)this.OwnerObject).Id,pRelType.Name,direction);
			}

			return pResult;
		}

		public Boolean TryGetRelationship(String relTypeName, RelDirection direction, out IRelationship pResult)
		{
			return this.TryGetRelationship(((IRepository)this.OwnerObject.nksgpc.yempfs).GetRelTypeByName(relTypeName),direction,out pResult);
		}

		/// <summary>
		/// The first match wins, in the order GetRelationships returns them. For example, with
		/// three matches the element at index 0 is returned along with true.
		/// </summary>
		public Boolean TryGetRelationship(IRelType pRelType, RelDirection direction, out IRelationship pResult)
		{
			pResult=null;
			IRelationship[] pRelationships=this.GetRelationships(pRelType,direction);
			if (!(pRelationships.Length==0))
			{
				pResult=pRelationships[0];
			}

			return !(pResult==null);
		}

		public IRelationship[] GetRelationships(String relTypeName, RelDirection direction)
		{
			return this.GetRelationships(((IRepository)this.OwnerObject.nksgpc.yempfs).GetRelTypeByName(relTypeName),direction);
		}

		public IRelationship[] GetRelationships(IRelType pRelType, RelDirection direction)
		{
			// These checks run before the try block, so their failures are not translated by the
			// handlers below.
			CCheckImpl.CheckParamNotNull("pRelType",pRelType);
			this.OwnerObject.nksgpc.yempfs.CheckMatchingRepository(pRelType);
			try
			{
				if (direction==RelDirection.Forward&&this.FromLoaded)
				{
					return qwqhkh.ktywho<aqdjtq,IRelationship,List<IRelationship>>(this.FromRelationships,(aqdjtq pRel)=>
					{
						// Matches by reference identity of the rel type object, not by Id, so an
						// equal but different instance does not match.
						return ((object)pRel.RelType==(object)pRelType);
					}).ToArray();
				}
				if (direction==RelDirection.Reverse&&this.ToLoaded)
				{
					return qwqhkh.ktywho<aqdjtq,IRelationship,List<IRelationship>>(this.ToRelationships,(aqdjtq pRel)=>
					{
						return ((object)pRel.RelType==(object)pRelType);
					}).ToArray();
				}
				// For a direction that is not loaded, the rel type builds the list itself, and the
				// result is not cached here.
				IRelationship[] pRelationships=((aqdjtn)(object)pRelType).ywyqhc(this.OwnerObject,direction);
				return pRelationships;
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException InternalEx)
			{
				CCheckImpl.CheckException(InternalEx,DatabaseImplErrorCode.ObjectIdNotFound,delegate
				{
					qwqhkm.gpnwcx(InternalEx,((IObject)this.OwnerObject).Id);
				});
				CCheckImpl.LogAndThrow(InternalEx);
				throw;
			}
			catch (Exception InternalEx2)
			{
				throw qwqhkm.gpnvzc(InternalEx2);
			}
		}

		public IRelationship[] GetRelationships(RelDirection direction)
		{
			try
			{
				if (direction==RelDirection.Forward&&this.FromLoaded)
				{
					return qwqhkh.ktywhs<aqdjtq,IRelationship>(this.FromRelationships);
				}
				if (direction==RelDirection.Reverse&&this.ToLoaded)
				{
					return qwqhkh.ktywhs<aqdjtq,IRelationship>(this.ToRelationships);
				}
				// Results gather in a new list that replaces the cache only after every rel type
				// has been read, so an exception leaves the earlier cache and flags as they were.
				List<aqdjtq> cachedRelationships=new List<aqdjtq>();
				RelArcRecord[] arcrelRecords;
				if (this.OwnerObject.nksgpc.yempfp==ObjectStorageType.Table)
				{
					this.OwnerObject.nksgpc.yempfr.ObjectGetRels(((IObject)this.OwnerObject).Id,direction,out arcrelRecords);
				}
				else
				{
					// Only objects of the native table (Table storage) read the shared arc records;
					// otherwise the native rel types start from an empty set.
					arcrelRecords=new RelArcRecord[0];
				}
				foreach (aqdjtn pRelType in ((IObjType)this.OwnerObject.nksgpc).GetRelTypes(direction,true))
				{
					// Info-stored types draw on the shared arc records; types with rcgyxt set
					// instead read their own records by rel type id. Other storage types fetch
					// arcs for each type through SqlBridge.
					if (pRelType.rcgyxs==RelationshipStorageType.Info)
					{
						RelArcRecord[] relobjRecords=arcrelRecords;
						if (pRelType.rcgyxt)
						{
							this.OwnerObject.nksgpc.yempfr.ObjectGetRels_Xpm(((IObject)this.OwnerObject).Id,((IRelType)pRelType).Id,direction,out relobjRecords);
						}
						Array.ForEach(pRelType.ywyqhb(this.OwnerObject,relobjRecords),delegate(aqdjtq pRel)
						{
							cachedRelationships.Add(pRel);
						});
					}
					else
					{
						RelArcRecord[] relobjRecords2;
						this.OwnerObject.nksgpc.yempfs.SqlBridge.GetRelArcs(this.OwnerObject.nksgpc.yempfs,this.OwnerObject,pRelType,direction,out relobjRecords2);
						Array.ForEach(pRelType.ywyqhb(this.OwnerObject,relobjRecords2),delegate(aqdjtq pRel)
						{
							cachedRelationships.Add(pRel);
						});
					}
				}
				// Only Forward and Reverse are cached; any other direction value is still returned
				// but leaves both caches untouched.
				if (direction==RelDirection.Forward)
				{
					this.FromRelationships=cachedRelationships;
					this.FromLoaded=true;
				}
				else if (direction==RelDirection.Reverse)
				{
					this.ToRelationships=cachedRelationships;
					this.ToLoaded=true;
				}
				return qwqhkh.ktywhs<aqdjtq,IRelationship>(cachedRelationships);
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException InternalEx)
			{
				CCheckImpl.CheckException(InternalEx,DatabaseImplErrorCode.ObjectIdNotFound,delegate
				{
					qwqhkm.gpnwcx(InternalEx,((IObject)this.OwnerObject).Id);
				});
				CCheckImpl.LogAndThrow(InternalEx);
				throw;
			}
			catch (Exception InternalEx2)
			{
				throw qwqhkm.gpnvzc(InternalEx2);
			}
		}

		public void SetRelationshipPosition(RelDirection direction, IRelationship pRelationship, Int32 index)
		{
			CCheckImpl.CheckParamNotNull("pRelationship",pRelationship);
			this.OwnerObject.nksgpc.yempfs.CheckMatchingRepository(pRelationship);
			try
			{
				// The index counts only relationships of this rel type. For example, from [A,B,C],
				// moving C to 0 removes it to give [A,B] and inserts it to give [C,A,B].
				// List.Insert throws ArgumentOutOfRangeException for an index above the remaining
				// count.
				IRelationship[] pRelationships=this.GetRelationships(pRelationship.RelType,direction);
				List<IRelationship> relationships=new List<IRelationship>(pRelationships);
				if (!relationships.Contains(pRelationship))
				{
					qwqhkm.gpnwdi(null,((IObject)this.OwnerObject).Id,pRelationship.Id,(direction==RelDirection.Forward)?Direction.From:Direction.To);
				}
				relationships.Remove(pRelationship);
				relationships.Insert(index,pRelationship);
				// One item is removed and one inserted, so the lengths match and the new order
				// overwrites the fetched array in place.
				relationships.CopyTo(pRelationships);
				this.SetRelationshipOrder(direction,pRelationships);
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException InternalEx)
			{
				CCheckImpl.CheckException(InternalEx,DatabaseImplErrorCode.ObjectIdNotFound,delegate
				{
					qwqhkm.gpnwcx(InternalEx,((IObject)this.OwnerObject).Id);
				});
				CCheckImpl.CheckException(InternalEx,DatabaseImplErrorCode.RelationshipIdNotFound,delegate
				{
					qwqhkm.gpnwdo(InternalEx,pRelationship.Id);
				});
				CCheckImpl.LogAndThrow(InternalEx);
				throw;
			}
			catch (Exception InternalEx2)
			{
				throw qwqhkm.gpnvzc(InternalEx2);
			}
		}

		public void SetRelationshipOrder(RelDirection direction, IRelationship[] aOrderedRelationships)
		{
			CCheckImpl.CheckParamNotNull("aOrderedRelationships",aOrderedRelationships);
			// Preconditions: the array is non-empty, has no null elements, and every element is in
			// the owner's repository. The rel type is taken from the first element.
			if (aOrderedRelationships.Length==0)
			{
				qwqhkm.gpnwgq(null,"aOrderedRelationships");
			}
			Array.ForEach(aOrderedRelationships,delegate(IRelationship pRel)
			{
				CCheckImpl.CheckParamNotNull("aOrderedRelationships[i]",pRel);
			});
			Array.ForEach(aOrderedRelationships,ValidateRelationship);
			try
			{
				IRelType pRelType=aOrderedRelationships[0].RelType;
				if ((direction==RelDirection.Forward&&!pRelType.IsOrderedTo)||(direction==RelDirection.Reverse&&!pRelType.IsOrderedFrom))
				{
					qwqhkm.gpnwby(null,pRelType.Name,(direction==RelDirection.Forward)?Direction.To:Direction.From);
				}
				IRelationship[] relationships=this.GetRelationships(pRelType,direction);
				// The new order must be a full permutation. Its count must equal the current count
				// of that type, and each element must have the owner at its own end, the same rel
				// type Id and an Id among the current relationships.
				if (relationships.Length!=aOrderedRelationships.Length)
				{
					qwqhkm.gpnwdk(null,((IObject)this.OwnerObject).Id,aOrderedRelationships.Length,relationships.Length);
				}
				foreach (IRelationship pRelationship in aOrderedRelationships)
				{
					// For Forward the owner is the From end of each relationship, and for Reverse
					// it is the To end.
					Direction pairDirection=((direction==RelDirection.Forward)?Direction.From:Direction.To);
					if (pRelationship.GetObject(pairDirection).Id!=((IObject)this.OwnerObject).Id)
					{
						qwqhkm.gpnwdi(null,((IObject)this.OwnerObject).Id,pRelationship.Id,(direction==RelDirection.Forward)?Direction.From:Direction.To);
					}
					if (pRelationship.RelType.Id!=pRelType.Id)
					{
						qwqhkm.gpnwdl(null,((IObject)this.OwnerObject).Id,pRelationship.Id,pRelType.Name);
					}
					Boolean found=false;
					foreach (IRelationship pExisting in relationships)
					{
						if (pExisting.Id==pRelationship.Id)
						{
							found=true;
							break;
						}
					}
					if (!found)
					{
						qwqhkm.gpnwdi(null,((IObject)this.OwnerObject).Id,pRelationship.Id,(direction==RelDirection.Forward)?Direction.From:Direction.To);
					}
				}
				// Positions are written on the opposite end. For example, Forward with [R2,R1]
				// sets R2 to 0 and R1 to 1 on Direction.To.
				Direction pairDirection2=((direction==RelDirection.Forward)?Direction.To:Direction.From);
				Int32 num=0;
				foreach (IRelationship pOrdered in aOrderedRelationships)
				{
					// IsExtended picks the _Xpm variant; it is checked per element, though
					// pRelType is the same for all.
					if (((IDatabaseRepository)this.OwnerObject.nksgpc.yempfs).IsExtended(pRelType))
					{
						this.OwnerObject.nksgpc.yempfr.RelationshipSetPos_Xpm(pOrdered.Id,pairDirection2,num);
					}
					else
					{
						this.OwnerObject.nksgpc.yempfr.RelationshipSetPos(pOrdered.Id,pairDirection2,num);
					}
					num++;
				}
			}
			catch (IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException InternalEx)
			{
				CCheckImpl.CheckException(InternalEx,DatabaseImplErrorCode.RelationshipIdNotFound,delegate
				{
					qwqhkm.gpnwdo(InternalEx,InternalEx.InternalErrorValues[0]);
				});
				CCheckImpl.LogAndThrow(InternalEx);
			}
			catch (Exception InternalEx2)
			{
				throw qwqhkm.gpnvzc(InternalEx2);
			}
		}

		/// <summary>
		/// Direction.From updates FromRelationships and any other value updates ToRelationships;
		/// neither branch checks the Loaded flags.
		/// </summary>
		public void AddCachedRelationship(aqdjtq pRel, Direction dir)
		{
			if (dir==Direction.From)
			{
				this.FromRelationships.Add(pRel);
			}
			else
			{
				this.ToRelationships.Add(pRel);
			}
		}

		public void RemoveCachedRelationship(aqdjtq pRel, Direction dir)
		{
			if (dir==Direction.From)
			{
				this.FromRelationships.Remove(pRel);
			}
			else
			{
				this.ToRelationships.Remove(pRel);
			}
		}

		/// <summary>
		/// Used as a method group by Array.ForEach in SetRelationshipOrder, so that every element
		/// is checked against the owner's repository.
		/// </summary>
		private void ValidateRelationship(IRelationship pRel)
		{
			this.OwnerObject.nksgpc.yempfs.CheckMatchingRepository(pRel);
		}
	}
}
