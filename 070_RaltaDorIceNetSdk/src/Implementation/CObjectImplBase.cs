using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RaltaDor.IceNet.Sdk.Implementation
{
	/// <summary>
	/// Implementation of a basic object method invocation handler used as part of object dispatcher.
	/// In the dispatcher architecture this is the final class, so this class knows the actual
	/// IceNet implementation for the database object. All logic needed to implement the 
	/// object method invocation should be contained here. This architecture separates object method 
	/// invocation (virtual in CObject) from the actual method invocation handling. So you can
	/// reuse the handler in different environments (proxies, different databases, etc.) wheras otherwise
	/// you would have to reimplement the method invocation in every environment.
	/// </summary>
	[DebuggerDisplay("Type:[{ObjType.Name}], Id:[{Id}], Name:[{Name}], BO:[{GetType().Name}]")]
	public abstract class CObjectImplBase : MarshalByRefObject, IObjectImpl
	{
		/// <summary>
		/// Every member below forwards to this helper, which holds the repository and the wrapped
		/// object impl.
		/// </summary>
		private CoreImpl.Model.Base.ObjectDecorator _helper;

		#region Construction

		/// <summary>
		/// General constructor
		/// </summary>
		/// <param name="pRepository">the repository</param>
		/// <param name="pObject">the IceNet object impl this handler will interact with</param>
		public CObjectImplBase(IRepository pRepository, IObjectImpl pObject)
		{
			// The helper is created once and never replaced, so all calls act on the pObject
			// passed here.
			_helper = new CoreImpl.Model.Base.ObjectDecorator(pRepository, pObject);
		}

		#endregion /Construction

		#region Member management

		/// <summary>
		/// The repository
		/// </summary>
		public IRepository Repository
		{
			get { return _helper.Repository; }
		}

		/// <summary>
		/// Cast to a base interface implemented by the given objecttype.
		/// See SR#11212 for details
		/// </summary>
		public T AsBase<T>(IObjType pObjType) where T : class, IObject
		{
			// Casts to a base interface implemented by the given object type, rather than the
			// object's own type.
			return _helper.AsBase<T>(pObjType);
		}

		/// <summary>
		/// See SR#11212 for details
		/// </summary>
		public bool TryCastBase<T>(IObjType pObjType, out T pBusinessObject) where T : class, IObject
		{
			// Non-throwing form of CastBase; the result is reported through the return value.
			return _helper.TryCastBase<T>(pObjType, out pBusinessObject);
		}

		/// <summary>
		/// See SR#11212 for details
		/// </summary>
		public T CastBase<T>(IObjType pObjType) where T : class, IObject
		{
			return _helper.CastBase<T>(pObjType);
		}

		#endregion /Member management

		#region ICustomObjectEventImpl

		/// <summary>
		/// Event trigger call - forwards to an event implementation
		/// </summary>
		/// <typeparam name="EventImpl">the ICustomObjectEventImpl supporting this event</typeparam>
		/// <typeparam name="EventArgs">the event arguments for this event</typeparam>
		/// <param name="args">event arguments</param>
		/// <param name="order">event order</param>
		public void TriggerEvent<EventImpl, EventArgs>(EventArgs args, ObjectEventOrder order)
			where EventImpl : ICustomObjectEventImpl<EventArgs>
		{
			// The concrete EventImpl type selects which event implementation receives the
			// arguments.
			_helper.TriggerEvent<EventImpl, EventArgs>(args, order);
		}

		#endregion		

		#region IObjectImpl

		/// <summary>
		/// Read-only; the id comes from the wrapped object impl.
		/// </summary>
		public string Id
		{
			get { return _helper.Id; }
		}

		public string Name
		{
			get { return _helper.Name; }
			// Assignment is passed straight to the helper with no checks here.
			set { _helper.Name = value; }
		}

		/// <summary>
		///CObject.Description
		/// </summary>
		public string Description
		{
			get { return _helper.Description; }
			set { _helper.Description = value; }
		}

		/// <summary>
		///CObject.ObjType
		/// </summary>
		public IObjType ObjType
		{
			get { return _helper.ObjType; }
		}

		/// <summary>
		///CObject.Folder
		/// </summary>
		public IFolder Folder
		{
			get { return _helper.Folder; }
		}

		/// <summary>
		///CObject.IsValid
		/// </summary>
		public bool IsValid
		{
			get { return _helper.IsValid; }
		}

		/// <summary>
		///CObject.Reload
		/// </summary>
		public void Reload()
		{
			// Refreshes state from the wrapped object through the helper.
			_helper.Reload();
		}

		/// <summary>
		///CObject.CreatedBy
		/// </summary>
		public string CreatedBy
		{
			get { return _helper.CreatedBy; }
		}

		/// <summary>
		///CObject.CreatedOn
		/// </summary>
		public DateTime CreatedOn
		{
			get { return _helper.CreatedOn; }
		}

		/// <summary>
		///CObject.ChangedBy
		/// </summary>
		public string ChangedBy
		{
			get { return _helper.ChangedBy; }
		}

		/// <summary>
		///CObject.ChangedOn
		/// </summary>
		public DateTime ChangedOn
		{
			get { return _helper.ChangedOn; }
		}

		/// <summary>
		///CObject.GetKeys
		/// </summary>
		public string[] GetKeys()
		{
			return _helper.GetKeys();
		}

		/// <summary>
		///CObject.AddKey
		/// </summary>
		public void AddKey(string key)
		{
			_helper.AddKey(key);
		}

		/// <summary>
		///CObject.DeleteKey
		/// </summary>
		public void DeleteKey(string key)
		{
			_helper.DeleteKey(key);
		}

		/// <summary>
		///CObject.Touch
		/// </summary>
		public void Touch()
		{
			_helper.Touch();
		}

		/// <summary>
		///CObject.MoveTo
		/// </summary>
		public void MoveTo(IFolder pFolder)
		{
			// Moves this object into pFolder; CopyTo, by contrast, returns a new object.
			_helper.MoveTo(pFolder);
		}

		/// <summary>
		///CObject.CopyTo
		/// </summary>
		public IObject CopyTo(IFolder pFolder)
		{
			return _helper.CopyTo(pFolder);
		}

		/// <summary>
		///CObject.Destroy
		/// </summary>
		public void Destroy()
		{
			_helper.Destroy();
		}

		/// <summary>
		///CObject.IsOf
		/// </summary>
		public bool IsOf(IObjType pObjType)
		{
			return _helper.IsOf(pObjType);
		}

		/// <summary>
		///CObject.IsOf
		/// </summary>
		public bool IsOf(string objTypeName)
		{
			return _helper.IsOf(objTypeName);
		}

		/// <summary>
		///CObject.ChangeObjType
		/// </summary>
		public IObject ChangeObjType(IObjType pObjType)
		{
			// Returns an object, so callers should use the result instead of this instance after a
			// type change.
			return _helper.ChangeObjType(pObjType);
		}

		/// <summary>
		///CObject.QueryInterface
		/// </summary>
		public IObject QueryInterface(Type pInterfaceType)
		{
			// Looks up an implementation for the given interface type on this object.
			return _helper.QueryInterface(pInterfaceType);
		}

		/// <summary>
		///CObject.As
		/// </summary>
		public T As<T>() where T : class, IObject
		{
			return _helper.As<T>();
		}

		/// <summary>
		///CObject.TryCast
		/// </summary>
		public bool TryCast<T>(out T pBusinessObject) where T : class, IObject
		{
			return _helper.TryCast<T>(out pBusinessObject);
		}

		/// <summary>
		///CObject.Cast
		/// </summary>
		public T Cast<T>() where T : class, IObject
		{
			return _helper.Cast<T>();
		}

		/// <summary>
		///CObject.GetRelationships
		/// </summary>
		public IRelationship[] GetRelationships(IRelType pRelType, RelDirection direction)
		{
			return _helper.GetRelationships(pRelType, direction);
		}

		/// <summary>
		///CObject.GetRelationships
		/// </summary>
		public IRelationship[] GetRelationships(string relTypeName, RelDirection direction)
		{
			return _helper.GetRelationships(relTypeName, direction);
		}

		/// <summary>
		///CObject.GetRelationships
		/// </summary>
		public IRelationship[] GetRelationships(RelDirection direction)
		{
			return _helper.GetRelationships(direction);
		}

		/// <summary>
		///CObject.GetSingleRelationship
		/// </summary>
		public IRelationship GetSingleRelationship(IRelType pRelType, RelDirection direction)
		{
			return _helper.GetSingleRelationship(pRelType, direction);
		}

		/// <summary>
		///CObject.TryGetSingleRelationship
		/// </summary>
		public bool TryGetSingleRelationship(IRelType pRelType, RelDirection direction, out IRelationship pResult)
		{
			return _helper.TryGetSingleRelationship(pRelType, direction, out pResult);
		}

		/// <summary>
		///CObject.GetSingleRelationship
		/// </summary>
		public IRelationship GetSingleRelationship(string relTypeName, RelDirection direction)
		{
			return _helper.GetSingleRelationship(relTypeName, direction);
		}

		/// <summary>
		///CObject.TryGetSingleRelationship
		/// </summary>
		public bool TryGetSingleRelationship(string relTypeName, RelDirection direction, out IRelationship pResult)
		{
			return _helper.TryGetSingleRelationship(relTypeName, direction, out pResult);
		}

		/// <summary>
		///CObject.SetRelationshipIndex
		/// </summary>
		public void SetRelationshipIndex(RelDirection direction, IRelationship pRelationship, int index)
		{
			// Sets the position of a single relationship; SetRelationshipIndices sets the full
			// order at once.
			_helper.SetRelationshipIndex(direction, pRelationship, index);
		}

		/// <summary>
		///CObject.SetRelationshipIndices
		/// </summary>
		public void SetRelationshipIndices(RelDirection direction, IRelationship[] aOrderedRelationships)
		{
			_helper.SetRelationshipIndices(direction, aOrderedRelationships);
		}

		/// <summary>
		///CObject.GetObjType
		/// </summary>
		public IObjType GetObjType()
		{
			return _helper.GetObjType();
		}

		/// <summary>
		///CObject.GetFolder
		/// </summary>
		public IFolder GetFolder()
		{
			return _helper.GetFolder();
		}

		/// <summary>
		///CObject.GetAttrValue
		/// </summary>
		public object GetAttrValue(string declaringTypeName, string attrDefName)
		{
			return _helper.GetAttrValue(declaringTypeName, attrDefName);
		}

		/// <summary>
		///CObject.GetAttrValue
		/// </summary>
		public object GetAttrValue(IAttrDef pAttrDef)
		{
			return _helper.GetAttrValue(pAttrDef);
		}

		/// <summary>
		/// isAssigned tells a value that was never set apart from one explicitly set, for example
		/// to null.
		/// </summary>
		public object GetAttrValue(string declaringTypeName, string attrDefName, out bool isAssigned)
		{
			return _helper.GetAttrValue(declaringTypeName, attrDefName, out isAssigned);
		}

		public object GetAttrValue(IAttrDef pAttrDef, out bool isAssigned)
		{
			return _helper.GetAttrValue(pAttrDef, out isAssigned);
		}

		/// <summary>
		///CObject.SetAttrValue
		/// </summary>
		public void SetAttrValue(string declaringTypeName, string attrDefName, object attrValue)
		{
			_helper.SetAttrValue(declaringTypeName, attrDefName, attrValue);
		}

		/// <summary>
		///CObject.SetAttrValue
		/// </summary>
		public void SetAttrValue(IAttrDef pAttrDef, object attrValue)
		{
			_helper.SetAttrValue(pAttrDef, attrValue);
		}

		/// <summary>
		///CObject.GetAttrValues
		/// </summary>
		public AttrValue[] GetAttrValues()
		{
			return _helper.GetAttrValues();
		}

		/// <summary>
		///CObject.SetAttrValues
		/// </summary>
		public void SetAttrValues(AttrValue[] aValues)
		{
			_helper.SetAttrValues(aValues);
		}

		/// <summary>
		///CObject.GetTableAttrValues
		/// </summary>
		public List<AttrValue[]> GetTableAttrValues()
		{
			return _helper.GetTableAttrValues();
		}

		/// <summary>
		///CObject.GetTableAttrTemplateRow
		/// </summary>
		public AttrValue[] GetTableAttrTemplateRow()
		{
			return _helper.GetTableAttrTemplateRow();
		}

		/// <summary>
		///CObject.SetTableAttrValues
		/// </summary>
		public void SetTableAttrValues(List<AttrValue[]> ltValues)
		{
			_helper.SetTableAttrValues(ltValues);
		}

		/// <summary>
		///CObject.IsLocked
		/// </summary>
		public bool IsLocked
		{
			get { return _helper.IsLocked; }
		}

		/// <summary>
		///CObject.LockedBy
		/// </summary>
		public string LockedBy
		{
			get { return _helper.LockedBy; }
		}

		/// <summary>
		///CObject.LockedOn
		/// </summary>
		public DateTime LockedOn
		{
			get { return _helper.LockedOn; }
		}

		/// <summary>
		///CObject.GetLockInfo
		/// </summary>
		public void GetLockInfo(out bool isLocked, out string userName, out DateTime timestamp)
		{
			// Returns all three lock values from one helper call instead of reading IsLocked,
			// LockedBy and LockedOn separately.
			_helper.GetLockInfo(out isLocked, out userName, out timestamp);
		}

		/// <summary>
		///CObject.Lock
		/// </summary>
		public void Lock(string userName)
		{
			// The lock owner is the supplied user name.
			_helper.Lock(userName);
		}

		/// <summary>
		///CObject.UnLock
		/// </summary>
		public void UnLock()
		{
			_helper.UnLock();
		}

		/// <summary>
		/// Each overload below returns false rather than throwing when the value cannot be obtained
		/// in the requested form.
		/// </summary>
		public bool TryGetAttrValue(IAttrDef pAttrDef, out object value)
		{
			return _helper.TryGetAttrValue(pAttrDef, out value);
		}

		public bool TryGetAttrValue(IAttrDef pAttrDef, out string value)
		{
			return _helper.TryGetAttrValue(pAttrDef, out value);
		}

		public bool TryGetAttrValue(IAttrDef pAttrDef, out bool value)
		{
			return _helper.TryGetAttrValue(pAttrDef, out value);
		}

		public bool TryGetAttrValue(IAttrDef pAttrDef, out long value)
		{
			return _helper.TryGetAttrValue(pAttrDef, out value);
		}

		public bool TryGetAttrValue(IAttrDef pAttrDef, out double value)
		{
			return _helper.TryGetAttrValue(pAttrDef, out value);
		}

		public bool TryGetAttrValue(IAttrDef pAttrDef, out DateTime value)
		{
			return _helper.TryGetAttrValue(pAttrDef, out value);
		}

		public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out object value)
		{
			return _helper.TryGetAttrValue(declaringTypeName, attrDefName, out value);
		}

		public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out string value)
		{
			return _helper.TryGetAttrValue(declaringTypeName, attrDefName, out value);
		}

		public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out bool value)
		{
			return _helper.TryGetAttrValue(declaringTypeName, attrDefName, out value);
		}

		public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out long value)
		{
			return _helper.TryGetAttrValue(declaringTypeName, attrDefName, out value);
		}

		public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out double value)
		{
			return _helper.TryGetAttrValue(declaringTypeName, attrDefName, out value);
		}

		public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out DateTime value)
		{
			return _helper.TryGetAttrValue(declaringTypeName, attrDefName, out value);
		}

		#endregion
	}
}
