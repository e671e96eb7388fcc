/*
 * Wraps an existing object implementation and hands every object operation straight to it, so the
 * wrapper can stand wherever an IObject or IObjectImpl is expected. The inner implementation and
 * the repository are fixed by the constructor, and the wrapper keeps no object state of its own:
 * names, attributes, relationships, locks and keys all live in the inner object. The Repository
 * property is the only member answered from the wrapper's own field. Results such as casts, copies
 * or changed types come back exactly as the inner object yields them, without being wrapped again.
 * Deriving from MarshalByRefObject means callers in another application domain reach the instance
 * through a proxy instead of receiving a copy.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Model;

using System.Diagnostics;

namespace RaltaDor.IceNet.CoreImpl.Model.Base
{
    /// <summary>
    /// GetType().Name shows the runtime class, so a subclass of this decorator appears under its
    /// own name, while type, id and name are read through the forwarding properties from the inner
    /// object.
    /// </summary>
    [DebuggerDisplay("Type:[{ObjType.Name}], Id:[{Id}], Name:[{Name}], BO:[{GetType().Name}]")]
    public class ObjectDecorator : MarshalByRefObject , IObjectImpl, IObject 
    {
        /// <summary>
        /// Target of every forwarded call; protected so subclasses can reach the inner
        /// implementation directly when they add their own members.
        /// </summary>
        protected IObjectImpl innerObject;
        /// <summary>
        /// Held separately from the inner object and returned unchanged by Repository.
        /// </summary>
        protected IRepository repository;
        /// <summary>
        /// Neither argument is checked here, so a null inner object only shows up as a
        /// NullReferenceException at the first forwarded call.
        /// </summary>
        public ObjectDecorator(IRepository pRepository, IObjectImpl pObject)
        {
            this.innerObject = pObject;
            this.repository = pRepository;
        }
        /// <summary>
        /// Answers from the constructor argument rather than from the inner object, so it reports
        /// whatever repository the wrapper was built with.
        /// </summary>
        public IRepository Repository
        {
            get { return repository; }
        }
        /// <summary>
        /// None of these members is virtual, so a subclass cannot override them; it can only add
        /// members or re-implement the interfaces.
        /// </summary>
        public T AsBase<T>(IObjType pObjType) where T : class, IObject
        {
            return this.innerObject.AsBase<T>(pObjType);
        }
        public bool TryCastBase<T>(IObjType pObjType, out T pBusinessObject) where T : class, IObject
        {
            return this.innerObject.TryCastBase<T>(pObjType, out pBusinessObject);
        }
        public T CastBase<T>(IObjType pObjType) where T : class, IObject
        {
            return this.innerObject.CastBase<T>(pObjType);
        }
        /// <summary>
        /// Keys are stored on the inner object, so AddKey and DeleteKey below change what GetKeys
        /// returns for every holder of that inner instance.
        /// </summary>
        public string[] GetKeys()
        {
            return this.innerObject.GetKeys();
        }
        public void AddKey(string key)
        {
            this.innerObject.AddKey(key);
        }
        public void DeleteKey(string key)
        {
            this.innerObject.DeleteKey(key);
        }
        public void Touch()
        {
            this.innerObject.Touch();
        }
        public void SetAttrValues(AttrValue[] aValues)
        {
            this.innerObject.SetAttrValues(aValues);
        }
        public IRelationship[] GetRelationships(IRelType pRelType, RelDirection direction)
        {
            return this.innerObject.GetRelationships(pRelType, direction);
        }
        public IRelationship[] GetRelationships(string relTypeName, RelDirection direction)
        {
            return this.innerObject.GetRelationships(relTypeName, direction);
        }
        public IRelationship[] GetRelationships(RelDirection direction)
        {
            return this.innerObject.GetRelationships(direction);
        }
        public IRelationship GetSingleRelationship(IRelType pRelType, RelDirection direction)
        {
            return this.innerObject.GetSingleRelationship(pRelType, direction);
        }
        public IRelationship GetSingleRelationship(string relTypeName, RelDirection direction)
        {
            return this.innerObject.GetSingleRelationship(relTypeName, direction);
        }
        public bool TryGetSingleRelationship(IRelType pRelType, RelDirection direction, out IRelationship pResult)
        {
            return this.innerObject.TryGetSingleRelationship(pRelType, direction, out pResult);
        }
        public bool TryGetSingleRelationship(string relTypeName, RelDirection direction, out IRelationship pResult)
        {
            return this.innerObject.TryGetSingleRelationship(relTypeName, direction, out pResult);
        }
        /// <summary>
        /// Ordering of relationships is handled entirely by the inner object; the index and the
        /// ordered array are passed on untouched.
        /// </summary>
        public void SetRelationshipIndex(RelDirection direction, IRelationship pRelationship, int index)
        {
            this.innerObject.SetRelationshipIndex(direction, pRelationship, index);
        }
        public void SetRelationshipIndices(RelDirection direction, IRelationship[] aOrderedRelationships)
        {
            this.innerObject.SetRelationshipIndices(direction, aOrderedRelationships);
        }
        public string ChangedBy
        {
            get { return this.innerObject.ChangedBy; }
        }
        public bool IsOf(IObjType pObjType)
        {
            return this.innerObject.IsOf(pObjType);
        }
        public bool IsOf(string objTypeName)
        {
            return this.innerObject.IsOf(objTypeName);
        }
        /// <summary>
        /// The returned object comes from the inner implementation and is not wrapped in this
        /// decorator again.
        /// </summary>
        public IObject QueryInterface(Type pInterfaceType)
        {
            return this.innerObject.QueryInterface(pInterfaceType);
        }
        public T As<T>() where T : class, IObject
        {
            return this.innerObject.As<T>();
        }
        /// <summary>
        /// The type argument is inferred from the out parameter, so this reaches the same inner
        /// TryCast&lt;T&gt; as an explicit call would.
        /// </summary>
        public bool TryCast<T>(out T pBusinessObject) where T : class, IObject
        {
            return this.innerObject.TryCast(out pBusinessObject);
        }
        public T Cast<T>() where T : class, IObject
        {
            return this.innerObject.Cast<T>();
        }
        public string Id
        {
            get { 
                return this.innerObject.Id; 
            }
        }
        public IObjType ObjType
        {
            get { 
                return this.innerObject.ObjType; 
            }
        }
        public IFolder Folder
        {
            get { 
                return this.innerObject.Folder; 
            }
        }
        public IObjType GetObjType()
        {
            return this.innerObject.GetObjType();
        }
        /// <summary>
        /// The copy is produced by the inner object and returned as is, so it is not wrapped in
        /// this decorator.
        /// </summary>
        public IObject CopyTo(IFolder pFolder)
        {
            return this.innerObject.CopyTo(pFolder);
        }
        public void MoveTo(IFolder pFolder)
        {
            this.innerObject.MoveTo(pFolder);
        }
        /// <summary>
        /// The setter writes through, so a new description is visible to every holder of the inner
        /// object and not just to this wrapper.
        /// </summary>
        public string Description
        {
            get { 
                return this.innerObject.Description; 
            }
            set { 
                this.innerObject.Description = value; 
            }
        }
        public void SetAttrValue(string declaringTypeName, string attrDefName, object attrValue)
        {
            this.innerObject.SetAttrValue(declaringTypeName, attrDefName, attrValue);
        }
        public void SetAttrValue(IAttrDef pAttrDef, object attrValue)
        {
            this.innerObject.SetAttrValue(pAttrDef, attrValue);
        }
        public bool IsValid
        {
            get { 
                return this.innerObject.IsValid; 
            }
        }
        /// <summary>
        /// Reload and Destroy act on the inner object's state; the wrapper caches nothing that
        /// would need refreshing or clearing afterwards.
        /// </summary>
        public void Reload()
        {
            this.innerObject.Reload();
        }
        public void Destroy()
        {
            this.innerObject.Destroy();
        }
        public string LockedBy
        {
            get { 
                return this.innerObject.LockedBy; 
            }
        }
        public object GetAttrValue(string declaringTypeName, string attrDefName)
        {
            return this.innerObject.GetAttrValue(declaringTypeName, attrDefName);
        }
        /// <summary>
        /// isAssigned is filled by the inner object, which lets a caller tell an unassigned
        /// attribute apart from one whose stored value is null.
        /// </summary>
        public object GetAttrValue(string declaringTypeName, string attrDefName, out bool isAssigned)
        {
            return this.innerObject.GetAttrValue(declaringTypeName, attrDefName, out isAssigned);
        }
        public object GetAttrValue(IAttrDef pAttrDef)
        {
            return this.innerObject.GetAttrValue(pAttrDef);
        }
        public object GetAttrValue(IAttrDef pAttrDef, out bool isAssigned)
        {
            return this.innerObject.GetAttrValue(pAttrDef, out isAssigned);
        }
        public bool TryGetAttrValue(IAttrDef pAttrDef, out object value)
        {
            return this.innerObject.TryGetAttrValue(pAttrDef, out value);
        }
        /// <summary>
        /// The out parameter's static type picks the matching inner overload at compile time; for
        /// example an out long variable reaches the inner long overload.
        /// </summary>
        public bool TryGetAttrValue(IAttrDef pAttrDef, out string value)
        {
            return this.innerObject.TryGetAttrValue(pAttrDef, out value);
        }
        public bool TryGetAttrValue(IAttrDef pAttrDef, out bool value)
        {
            return this.innerObject.TryGetAttrValue(pAttrDef, out value);
        }
        public bool TryGetAttrValue(IAttrDef pAttrDef, out long value)
        {
            return this.innerObject.TryGetAttrValue(pAttrDef, out value);
        }
        public bool TryGetAttrValue(IAttrDef pAttrDef, out double value)
        {
            return this.innerObject.TryGetAttrValue(pAttrDef, out value);
        }
        public bool TryGetAttrValue(IAttrDef pAttrDef, out DateTime value)
        {
            return this.innerObject.TryGetAttrValue(pAttrDef, out value);
        }
        /// <summary>
        /// Same set of typed overloads as above, addressed by declaring type name and attribute
        /// name instead of an attribute definition.
        /// </summary>
        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out object value)
        {
            return this.innerObject.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }
        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out string value)
        {
            return this.innerObject.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }
        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out bool value)
        {
            return this.innerObject.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }
        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out long value)
        {
            return this.innerObject.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }
        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out double value)
        {
            return this.innerObject.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }
        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out DateTime value)
        {
            return this.innerObject.TryGetAttrValue(declaringTypeName, attrDefName, out value);
        }
        public DateTime CreatedOn
        {
            get { 
                return this.innerObject.CreatedOn; 
            }
        }
        public DateTime ChangedOn
        {
            get { 
                return this.innerObject.ChangedOn; 
            }
        }
        /// <summary>
        /// All three out values come from the inner object in a single call, so they describe one
        /// lock state rather than three separate reads.
        /// </summary>
        public void GetLockInfo(out bool isLocked, out string userName, out DateTime timestamp)
        {
            this.innerObject.GetLockInfo(out isLocked, out userName, out timestamp);
        }
        /// <summary>
        /// The object with the new type is whatever the inner implementation returns; this wrapper
        /// keeps pointing at its original inner object.
        /// </summary>
        public IObject ChangeObjType(IObjType pObjType)
        {
            return this.innerObject.ChangeObjType(pObjType);
        }
        /// <summary>
        /// Like Description, the setter writes through to the inner object.
        /// </summary>
        public string Name
        {
            get { 
                return this.innerObject.Name; 
            }
            set { 
                this.innerObject.Name = value; 
            }
        }
        public void UnLock()
        {
            this.innerObject.UnLock();
        }
        public IFolder GetFolder()
        {
            return this.innerObject.GetFolder();
        }
        public string CreatedBy
        {
            get { 
                return this.innerObject.CreatedBy; 
            }
        }
        public AttrValue[] GetAttrValues()
        {
            return this.innerObject.GetAttrValues();
        }
        /// <summary>
        /// Table rows are exchanged as a list of arrays; the template row below supplies the column
        /// layout a caller can fill before passing rows to SetTableAttrValues.
        /// </summary>
        public List<AttrValue[]> GetTableAttrValues()
        {
            return this.innerObject.GetTableAttrValues();
        }
        public AttrValue[] GetTableAttrTemplateRow()
        {
            return this.innerObject.GetTableAttrTemplateRow();
        }
        public void SetTableAttrValues(List<AttrValue[]> ltValues)
        {
            this.innerObject.SetTableAttrValues(ltValues);
        }
        public bool IsLocked
        {
            get { 
                return this.innerObject.IsLocked; 
            }
        }
        public DateTime LockedOn
        {
            get { 
                return this.innerObject.LockedOn; 
            }
        }
        /// <summary>
        /// The user name goes to the inner object, which then reports the lock through IsLocked,
        /// LockedBy and LockedOn.
        /// </summary>
        public void Lock(string userName)
        {
            this.innerObject.Lock(userName);
        }
        /// <summary>
        /// Inside this method the type parameter named EventArgs hides System.EventArgs. Both type
        /// arguments are passed on explicitly because EventImpl cannot be inferred from the
        /// arguments.
        /// </summary>
        public void TriggerEvent<EventImpl, EventArgs>(EventArgs args, ObjectEventOrder order) where EventImpl : ICustomObjectEventImpl<EventArgs>
        {
            this.innerObject.TriggerEvent<EventImpl, EventArgs>(args, order);
        }
    }
}
