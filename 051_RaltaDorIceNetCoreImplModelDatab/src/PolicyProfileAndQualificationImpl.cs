using RaltaDor.IceNet.CoreImpl.Utils;
using RaltaDor.IceNet.Base.Basics;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// Implementation of policy in the database model
    /// </summary>
    [DebuggerDisplay("Id:[{Id}], Name:[{Name}]")]
    public class PolicyImpl : IPolicy
    {
        #region PRIVATE VARIABLES

        private string varId;
        private string varName;
        private string varDescription;
        private string varClassId;
        protected aqdjtv varRepository;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Constructs an instance of policy in the database model
        /// </summary>
        /// <param name="pRepository">repository the policy is member of</param>
        /// <param name="id">id of the policy</param>
        /// <param name="name">name of the policy</param>
        /// <param name="description">description of the policy</param>
        /// <param name="classId">id of the policy class to which the policy belongs</param>
        public PolicyImpl(
            [NotNull] aqdjtv pRepository,
            string id,
            string name,
            string description,
            string classId)
        {
            varId = id;
            varName = name;
            varDescription = description;
            varClassId = classId;
            varRepository = pRepository;
        }

        #endregion

        #region OBJECT MODEL. IMPLEMENTATION

        /// <summary>
        /// Id of the policy
        /// </summary>
        public string Id
        {
            [DebuggerStepThrough]
            get { return varId; }
        }
        
        /// <summary>
        /// Name of the policy
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough]
            get { return varName; } 
            // Changing the name goes through AlterProperties, which validates it and writes it to
            // the database together with the current description.
            set { AlterProperties(value, varDescription); }
        }
        
        /// <summary>
        /// Policy description
        /// </summary>
        public string Description
        {
            [DebuggerStepThrough]
            get { return varDescription; } 
            set { AlterProperties(varName, value); }
        }
        
        /// <summary>
        /// Policy class, to which the policy belong
        /// </summary>
        public IPolicyClass PolicyClass
        {
            [DebuggerStepThrough]
            get { return ((IDatabaseRepository)varRepository).GetPolicyClassById(varClassId); }
        }

        /// <summary>
        /// Deletes the policy from the database. Names starting with "System." are reserved. The
        /// audit entry is written before validation and deletion, so an attempt that fails is still
        /// logged.
        /// </summary>
        public void Destroy()
        {
            if (Name.StartsWith("System."))
            {
                ExceptionHelper.ThrowDatabaseError4468(null, Name);
            }

            SecurityUtils.LogInfoFormat("SEC-1243: User [Name={0}] is destroying policy [Name={1}].", ((IDatabaseRepository)varRepository).UpdateContext.UserName, Name);

            try
            {
                // Repository-level validation runs before the database delete, so a rule that
                // blocks the delete stops it before any row is touched.
                varRepository.NotifyDeletePolicy(this);
                ((IDatabaseRepository)varRepository).Database.PolicyDelete(Id);
            }
            catch (IceNetRuntimeException)
            {
                // Domain errors raised by validation or the error helpers pass through unchanged
                // instead of being wrapped as unexpected failures.
                throw;
            }
            catch (DatabaseImplException exc)
            {
                // Code 0048 means the policy row no longer exists. Any other database code is left
                // to DefaultHandler.
                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.PolicyIdNotFound,
                    () => ExceptionHelper.ThrowDatabaseError4465(exc, Id));

                CCheckImpl.LogAndThrow(exc);
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Shared by the Name and Description setters. Each setter passes the other property's
        /// current value, so both fields are always validated and written together in one
        /// PolicyUpdate. The name must meet the type-name, minimum-length, non-empty and
        /// name-format rules. The description is checked with the type-name flag set to false.
        /// </summary>
        protected void AlterProperties(string name, string description)
        {
            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamHasValidChars("name", name);

            // The current name is checked as well as the new one, so a policy whose name starts
            // with "System." cannot have its description edited either, even when the name stays
            // the same.
            if (Name.StartsWith("System."))
            {
                ExceptionHelper.ThrowDatabaseError4468(null, Name);
            }

            // Renaming into the "System." prefix is refused too. Without this an ordinary policy
            // could be moved into the reserved namespace. The match is case-sensitive, so
            // "system.X" does not count as reserved.
            if (name.StartsWith("System."))
            {
                ExceptionHelper.ThrowDatabaseError4468(null, name);
            }

            // The rename audit entry is written only when the name actually changes, so editing
            // only the description logs nothing. It is written before the database call, so it
            // also appears for a rename that the database later rejects.
            if (name != Name)
            {
                SecurityUtils.LogInfoFormat(
                    "SEC-1241: User [Name={0}] is renaming policy [Name={1}] to [Name={2}].",
                    ((IDatabaseRepository)varRepository).UpdateContext.UserName, Name, name);
            }

            try
            {
                // Rename validation runs only when the name differs. A description-only edit skips
                // it, so it cannot collide with the policy's own current name.
                if (name != Name)
                {
                    varRepository.NotifyRenamePolicy(this, varName, name);
                }

                ((IDatabaseRepository)varRepository).Database.PolicyUpdate(Id, name, description);

                // The cached fields change only after PolicyUpdate returns. If the update fails,
                // the object keeps its old name and description and still matches the stored row.
                varName = name;
                varDescription = description;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exc)
            {
                // Database codes are mapped to domain errors in order: 0048 means the policy is
                // missing, 0047 means the new name collides with another policy. Any other code
                // goes to DefaultHandler.
                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.PolicyIdNotFound,
                    () => ExceptionHelper.ThrowDatabaseError4465(exc, Id));

                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.PolicyNameAlreadyExists,
                    () => ExceptionHelper.ThrowDatabaseError4467(exc, name));

                CCheckImpl.LogAndThrow(exc);
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Assigns an object to this policy in the database. Codes 0048, 0034 and 0050 are reported
        /// as policy not found, object not found and duplicate assignment.
        /// </summary>
        public void AddObject(IObject pObject)
        {
            CCheckImpl.CheckParamNotNull("pObject", pObject);

            try
            {
                ((IDatabaseRepository)varRepository).Database.PolicyAddItem(Id, AuthorizedItemType.Object, pObject.Id);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exc)
            {
                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.PolicyIdNotFound,
                    () => ExceptionHelper.ThrowDatabaseError4465(exc, Id));

                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.ObjectIdNotFound,
                    () => ExceptionHelper.ThrowModelError2800(exc, pObject.Id));

                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.PolicyObjectAssignmentAlreadyExists,
                    () => ExceptionHelper.ThrowDatabaseError4471(exc, Id, pObject.Id));

                CCheckImpl.LogAndThrow(exc);
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }
        
        /// <summary>
        /// Checks membership first and returns false for an object that is already assigned, so a
        /// normal repeat does not reach the duplicate error. The check and the insert are separate
        /// database calls.
        /// </summary>
        public bool TryAddObject(IObject pObject)
        {
            CCheckImpl.CheckParamNotNull("pObject", pObject);

            if (ContainsObject(pObject))
            {
                return false;
            }

            AddObject(pObject);

            return true;
        }
        
        /// <summary>
        /// Code 0051 means the object was not assigned to this policy.
        /// </summary>
        public void RemoveObject(IObject pObject)
        {
            CCheckImpl.CheckParamNotNull("pObject", pObject);

            try
            {
                ((IDatabaseRepository)varRepository).Database.PolicyRemoveItem(Id, AuthorizedItemType.Object, pObject.Id);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exc)
            {
                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.PolicyObjectAssignmentNotFound,
                    () => ExceptionHelper.ThrowDatabaseError4470(exc, Id, pObject.Id));

                CCheckImpl.LogAndThrow(exc);
                // Rethrows the original database exception after the mapping helpers have run.
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }
        
        /// <summary>
        /// Returns false without calling the database delete when the object is not assigned.
        /// </summary>
        public bool TryRemoveObject(IObject pObject)
        {
            CCheckImpl.CheckParamNotNull("pObject", pObject);

            if (!ContainsObject(pObject))
            {
                return false;
            }

            RemoveObject(pObject);

            return true;
        }

        /// <summary>
        /// Asks the database for this policy and object pair and returns the flag that
        /// PolicyAssignmentGet writes to its out parameter.
        /// </summary>
        public bool ContainsObject(IObject pObject)
        {
            CCheckImpl.CheckParamNotNull("pObject", pObject);
            
            try
            {
                bool inclUserGroups;                

                ((IDatabaseRepository)varRepository).Database.PolicyAssignmentGet(Id, AuthorizedItemType.Object, pObject.Id, 
                    out inclUserGroups);

                return inclUserGroups;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exc)
            {
                CCheckImpl.LogAndThrow(exc);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Reads the object count through varId. Code 0030 is mapped to a generic not-found error
        /// rather than the policy-specific one.
        /// </summary>
        public int GetObjectsCount()
        {
            try
            {
                int objectsCount;

                ((IDatabaseRepository)varRepository).Database.PolicyGetObjsCount(varId, out objectsCount);
                return objectsCount;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exc)
            {
                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.PolicyIdNotFound,
                    () => ExceptionHelper.ThrowDatabaseError4465(exc, varId));

                CCheckImpl.LogAndThrow(exc);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }
        
        /// <summary>
        /// Passes 0 as maxCount; GetObjects(int) hands that value to PolicyGetObjects unchanged.
        /// </summary>
        public IObject[] GetObjects()
        {
            return GetObjects(0);
        }

        public IObject[] GetObjects(int maxCount)
        {
            try
            {
                ObjectRecord[] objectRecords;            
                
                ((IDatabaseRepository)varRepository).Database.PolicyGetObjects(varId, maxCount, out objectRecords);

                // Each record is turned into an IObject through the repository, and the result
                // keeps the order of the database records.
                return objectRecords.Select(new Func<ObjectRecord, IObject>(varRepository.GetObject)).ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exc)
            {
                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.PolicyIdNotFound,
                    () => ExceptionHelper.ThrowDatabaseError4465(exc, varId));

                CCheckImpl.LogAndThrow(exc);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }            
        }

        /// <summary>
        /// The object type must be non-null and stored in this repository. Both checks happen
        /// before any database query.
        /// </summary>
        public IObject[] GetObjects(IObjType pObjType, bool inclSubtypes, int maxCount)
        {
            CCheckImpl.CheckParamNotNull("pObjType", pObjType);

            varRepository.CheckMatchingRepository(pObjType);

            try
            {
                ObjectRecord[] objectRecords;          
                
                ((IDatabaseRepository)varRepository).Database.PolicyGetObjsByType(Id, pObjType.Id, inclSubtypes, maxCount,
                    out objectRecords);

                // The list is sized to the record count because exactly one object is added per
                // record.
                var retVal = new List<IObject>(objectRecords.Length);

                foreach (var objectRecord in objectRecords)
                {
                    IObject obj = varRepository.GetObject(objectRecord);
                    retVal.Add(obj);
                }

                return retVal.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exc)
            {
                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.PolicyIdNotFound,
                    () => ExceptionHelper.ThrowDatabaseError4465(exc, Id));

                CCheckImpl.LogAndThrow(exc);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Resolves the type by name through the repository and then uses the type-based overload,
        /// so the same validation applies.
        /// </summary>
        public IObject[] GetObjects(string objTypeName, bool inclSubtypes, int maxCount)
        {
            return GetObjects(
                ((IRepository)varRepository).GetObjTypeByName(objTypeName), 
                inclSubtypes, maxCount);
        }

        /// <summary>
        /// Fetches objects through GetObjects and casts each one to T. The result array has the
        /// same length and order as the fetched objects.
        /// </summary>
        public T[] Get<T>(IObjType pObjType, bool inclSubtypes, int maxCount) 
            where T : class, IObject
        {
            try
            {
                var objs = GetObjects(pObjType, inclSubtypes, maxCount);
                var retVal = new T[objs.Length];

                for (int i = 0; i < objs.Length; i++)
                {
                    T castedObj;

                    // An object that cannot be cast is reported with its id, its object type name
                    // and the requested CLR type name.
                    if (!objs[i].TryCast<T>(out castedObj))
                    {
                        ExceptionHelper.ThrowRuntimeError3000(null, objs[i].Id,
                            objs[i].ObjType.Name, typeof(T).FullName);
                    }

                    retVal[i] = castedObj;
                }

                return retVal;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exc)
            {
                CCheckImpl.LogAndThrow(exc);
                throw;
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Resolves the type by name and uses the type-based Get&lt;T&gt;.
        /// </summary>
        public T[] Get<T>(string objTypeName, bool inclSubtypes, int maxCount) 
            where T : class, IObject
        {
            return Get<T>(((IRepository)varRepository).GetObjTypeByName(objTypeName), inclSubtypes, maxCount);
        }

        #endregion

    }

    /// <summary>
    /// Implementation of system authorization in the database model
    /// </summary>
    [DebuggerDisplay("Id:[{Id}], Name:[{Name}]")]
    public class ProfileImpl : IProfile
    {
        #region PRIVATE VARIABLES

        private string varId;
        private string varName;
        private string varDescription;
        protected aqdjtv varRepository;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Constructs an instance of system authorization in the database model
        /// </summary>
        /// <param name="pRepository">repository the system authorization is member of</param>
        /// <param name="id">id of the system authorization</param>
        /// <param name="name">name of the system authorization</param>
        /// <param name="description">description of the system authorization</param>
        public ProfileImpl(
            [NotNull] aqdjtv pRepository,
            string id,
            string name,
            string description
            )
        {
            varId = id;
            varName = name;
            varDescription = description;
            varRepository = pRepository;
        }

        #endregion

        #region OBJECT MODEL. IMPLEMENTATION

        /// <summary>
        /// Id of the system authorization
        /// </summary>
        public string Id
        {
            [DebuggerStepThrough]
            get { return varId; }
        }

        /// <summary>
        /// Name of the system authorization
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough]
            get { return varName; }
            set { AlterProperties(value, varDescription); }
        }

        /// <summary>
        /// System authorization description
        /// </summary>
        public string Description
        {
            [DebuggerStepThrough]
            get { return varDescription; }
            set { AlterProperties(varName, value); }
        }

        /// <summary>
        /// Deletes the profile through SysAuthDelete. Names starting with "System." are reserved,
        /// and the audit entry is written before the delete is attempted.
        /// </summary>
        public void Destroy()
        {
            if (Name.StartsWith("System."))
            {
                ExceptionHelper.ThrowDatabaseError4203(null, Name);
            }

            SecurityUtils.LogInfoFormat("SEC-1203: User [Name={0}] is destroying profile [Name={1}].", ((IDatabaseRepository)varRepository).UpdateContext.UserName, Name);

            try
            {
                varRepository.NotifyDeleteProfile(this);
                ((IDatabaseRepository)varRepository).Database.SysAuthDelete(Id);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exc)
            {
                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.ProfileIdNotFound,
                    () => ExceptionHelper.ThrowDatabaseError4200(exc, Id));

                CCheckImpl.LogAndThrow(exc);
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        /// <summary>
        /// Works like the policy version, with the same validation and both reserved-name checks.
        /// It has no separate rename validation, so name conflicts are detected only by the
        /// database code 0040.
        /// </summary>
        protected void AlterProperties(string name, string description)
        {
            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("description", description, true);
            CCheckImpl.CheckParamHasValidChars("name", name);

            if (Name.StartsWith("System."))
            {
                ExceptionHelper.ThrowDatabaseError4203(null, Name);
            }

            if (name.StartsWith("System."))
            {
                ExceptionHelper.ThrowDatabaseError4203(null, name);
            }

            if (name != Name)
            {
                SecurityUtils.LogInfoFormat(
                    "SEC-1201: User [Name={0}] is renaming profile [Name={1}] to [Name={2}].",
                    ((IDatabaseRepository)varRepository).UpdateContext.UserName, Name, name);
            }

            try
            {
                ((IDatabaseRepository)varRepository).Database.SysAuthUpdate(Id, name, description);
                // The fields are updated only after SysAuthUpdate returns, so a failed update
                // leaves the cached values as they were.
                varName = name;
                varDescription = description;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exc)
            {
                // Code 0041 means the profile is missing; 0040 means the new name collides with
                // another profile.
                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.ProfileIdNotFound,
                    () => ExceptionHelper.ThrowDatabaseError4200(exc, Id));

                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.ProfileAlreadyExists,
                    () => ExceptionHelper.ThrowDatabaseError4202(exc, name));

                CCheckImpl.LogAndThrow(exc);
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        #endregion
    }

    /// <summary>
    /// Implementation of qualification in the database model
    /// </summary>
    [DebuggerDisplay("Id:[{Id}], Name:[{Name}]")]
    public class QualificationImpl : IQualification
    {
        #region PRIVATE VARIABLES

        private string varId;
        private string varName;
        private string varDispName;
        private string varDescription;
        protected aqdjtv varRepository;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Constructs an instance of qualification in the database model
        /// </summary>
        /// <param name="pRepository">repository the qualification is member of</param>
        /// <param name="id">id of the qualification</param>
        /// <param name="name">name of the qualification</param>
        /// <param name="description">description of the qualification</param>
        public QualificationImpl(
            [NotNull] aqdjtv pRepository,
            string id,
            string name,
            string displayName,
            string description
            )
        {
            varId = id;
            varName = name;
            varDispName = displayName;
            varDescription = description;
            varRepository = pRepository;
        }

        #endregion

        #region OBJECT MODEL. IMPLEMENTATION

        /// <summary>
        /// Id of the qualification
        /// </summary>
        public string Id
        {
            [DebuggerStepThrough]
            get { return varId; }
        }

        /// <summary>
        /// Name of the qualification
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough]
            get { return varName; }
            set { AlterProperties(value, varDispName, varDescription); }
        }

        public string DisplayName
        {
            [DebuggerStepThrough]
            get { return varDispName; }
            set { AlterProperties(varName, value, varDescription); }
        }

        /// <summary>
        /// Qualification description
        /// </summary>
        public string Description
        {
            [DebuggerStepThrough]
            get { return varDescription; }
            set { AlterProperties(varName, varDispName, value); }
        }

        /// <summary>
        /// Deletes the qualification. Names starting with "System." are reserved, the audit entry
        /// is written first, and repository validation runs before the database delete.
        /// </summary>
        public void Destroy()
        {
            if (Name.StartsWith("System."))
            {
                ExceptionHelper.ThrowDatabaseError4803(null, Name);
            }

            SecurityUtils.LogInfoFormat("SEC-1223: User [Name={0}] is destroying qualification [Name={1}].", ((IDatabaseRepository)varRepository).UpdateContext.UserName, Name);

            try
            {
                varRepository.NotifyDeleteQualification(this);
                ((IDatabaseRepository)varRepository).Database.QualificationDelete(Id);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exc)
            {
                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.QualificationIdNotFound,
                    () => ExceptionHelper.ThrowDatabaseError4800(exc, Id));

                CCheckImpl.LogAndThrow(exc);
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }


        /// <summary>
        /// All three values are validated and written together. Each setter passes the other two
        /// current values. The display name follows the same type-name, length and non-empty rules
        /// as the name, but only the name goes through CheckParamName.
        /// </summary>
        protected void AlterProperties(string name, string displayName, string description)
        {
            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("displayName", displayName);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("displayName", displayName, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("displayName", displayName, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamHasValidChars("name", name);

            if (Name.StartsWith("System."))
            {
                ExceptionHelper.ThrowDatabaseError4803(null, Name);
            }

            if (name.StartsWith("System."))
            {
                ExceptionHelper.ThrowDatabaseError4803(null, name);
            }

            if (name != Name)
            {
                SecurityUtils.LogInfoFormat(
                    "SEC-1221: User [Name={0}] is renaming qualification [Name={1}] to [Name={2}].",
                    ((IDatabaseRepository)varRepository).UpdateContext.UserName, Name, name);
            }

            try
            {
                ((IDatabaseRepository)varRepository).Database.QualificationUpdate(Id, name, displayName, description);
                // The three fields are assigned only after QualificationUpdate returns, so they
                // always change together.
                varName = name;
                varDispName = displayName;
                varDescription = description;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exc)
            {
                // Code 0070 means the qualification is missing; 0069 means the new name collides
                // with another qualification.
                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.QualificationIdNotFound,
                    () => ExceptionHelper.ThrowDatabaseError4800(exc, Id));

                CCheckImpl.CheckException(exc, DatabaseImplErrorCode.QualificationAlreadyExists,
                    () => ExceptionHelper.ThrowDatabaseError4802(exc, name));

                CCheckImpl.LogAndThrow(exc);
            }
            catch (Exception exc)
            {
                throw ExceptionHelper.CreateRuntimeError1000(exc);
            }
        }

        #endregion
    }
}

#if NETFRAMEWORK
namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>The [NotNull] marker used above; .NET Framework has no such attribute.</summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class NotNullAttribute : Attribute { }
}
#endif
