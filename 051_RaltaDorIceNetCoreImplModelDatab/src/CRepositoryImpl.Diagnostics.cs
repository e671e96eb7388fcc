/*
 * Part of the aqdjtv repository: database diagnostics, checks that a model element belongs to this
 * repository, annotation lookups, and the policy and policy-class mechanism. All of it works
 * through the shared Database handle and the caches declared with the class. Most database calls
 * share one catch pattern: IceNetRuntimeException passes through, DatabaseImplException goes to
 * CCheckImpl.LogAndThrow, and anything else becomes runtime error 1000. Policy classes are cached
 * in the list m_buffPolicyClass and policies in the twin maps m_buffPolicyById and
 * m_buffPolicyByName. Loads go through a NotifyLoad method so that one id yields one shared
 * instance, and the NotifyDelete and NotifyRename methods keep the caches in step.
 */
using RaltaDor.IceNet.Base.Basics;
using RaltaDor.IceNet.CoreImpl.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    partial class aqdjtv
    {
        #region diagnostics

        /// <summary>
        /// Returns the name/value parameter map reported by the database layer. Nothing is cached
        /// here, so each call asks the database again.
        /// </summary>
        public IDictionary<string, string> GetDatabaseParameters()
        {
            // Starts as null and is replaced only when GetDbParameters returns normally; every
            // catch branch below ends in a throw.
            IDictionary<string, string> result = null;

            try
            {
                result = Database.GetDbParameters();
            }
            catch (IceNetRuntimeException)
            {
                // Errors already in the runtime exception family are rethrown as they are. Without
                // this clause the final catch (Exception) would wrap them a second time as error
                // 1000.
                throw;
            }
            catch (DatabaseImplException exception)
            {
                // Database-layer failures are handed to LogAndThrow. If that helper ever returns,
                // the bare rethrow that follows passes the caught exception on unchanged.
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                // Any other exception, such as a null reference inside the database layer, is
                // wrapped by CreateRuntimeError1000 with the caught exception as its argument,
                // then thrown.
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            return result;
        }

        /// <summary>
        /// Reads database statistics through the out parameter of GetDbStats, using the same
        /// exception translation as GetDatabaseParameters.
        /// </summary>
        public DatabaseStatistics GetDatabaseStatistics()
        {
            // The freshly constructed value is only a placeholder. An out argument must be
            // assigned by GetDbStats before it returns normally, so the statistics returned are
            // always the ones it produced.
            DatabaseStatistics result = new DatabaseStatistics();

            try
            {
                Database.GetDbStats(out result);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
            return result;
        }

        #endregion
    }

    partial class aqdjtv
    {
        #region check matching repositories

        /// <summary>
        /// Throws model error 2000 unless pPackage is an aqdjti whose Repository is this instance.
        /// A null argument, or a package from another IPackage implementation, fails the as-cast
        /// and is rejected the same way, so callers need no separate null check.
        /// </summary>
        public void CheckMatchingRepository(IPackage pPackage)
        {
            var pCastObject = pPackage as aqdjti;

            // Unless aqdjtv overloads !=, this compares references. A package loaded by a second
            // repository instance therefore fails even when both instances point at the same
            // database.
            if (pCastObject == null || this != pCastObject.Repository)
            {
                ExceptionHelper.ThrowModelError2000(null);
            }
        }

        /// <summary>
        /// Same rule for attribute types. The owner is read from aqdjtj.Repository, and a mismatch,
        /// a null or a foreign implementation raises model error 2000.
        /// </summary>
        public void CheckMatchingRepository(IAttrType pAttrType)
        {
            var castObject = pAttrType as aqdjtj;

            if (castObject == null || this != castObject.Repository)
            {
                ExceptionHelper.ThrowModelError2000(null);
            }
        }

        /// <summary>
        /// Object types keep their owning repository in aqdjtm.yempfs; otherwise the check matches
        /// the package overload.
        /// </summary>
        public void CheckMatchingRepository(IObjType pObjType)
        {
            var castObject = pObjType as aqdjtm;

            if (castObject == null || this != castObject.yempfs)
            {
                ExceptionHelper.ThrowModelError2000(null);
            }
        }

        /// <summary>
        /// Relationship types are compared against aqdjtn.rcgyxv, with the same null and cast
        /// handling.
        /// </summary>
        public void CheckMatchingRepository(IRelType pRelType)
        {
            var castObject = pRelType as aqdjtn;

            if (castObject == null || this != castObject.rcgyxv)
            {
                ExceptionHelper.ThrowModelError2000(null);
            }
        }

        /// <summary>
        /// Object attribute definitions are compared against aqdjtk.rrapfl.
        /// </summary>
        public void CheckMatchingRepository(IAttrDef pAttrDef)
        {
            var castObject = pAttrDef as aqdjtk;

            if (castObject == null || this != castObject.rrapfl)
            {
                ExceptionHelper.ThrowModelError2000(null);
            }
        }

        /// <summary>
        /// Relationship attribute definitions are compared against aqdjtl.uurgvh.
        /// </summary>
        public void CheckMatchingRepository(IRelAttrDef pRelAttrDef)
        {
            var castObject = pRelAttrDef as aqdjtl;

            if (castObject == null || this != castObject.uurgvh)
            {
                ExceptionHelper.ThrowModelError2000(null);
            }
        }

        /// <summary>
        /// Routes an annotation target to the typed overload for its interface. The tests run in a
        /// fixed order (IPackage, IAttrType, IObjType, IRelType, IAttrDef, IRelAttrDef), so an
        /// object implementing several of these interfaces is checked only by the first match. A
        /// null target matches no is-test and, like any other kind, ends in the final branch with
        /// runtime error 1001 rather than model error 2000.
        /// </summary>
        public void CheckMatchingRepository(IAnnotationTarget pTarget)
        {
            if (pTarget is IPackage)
            {
                CheckMatchingRepository(((IPackage) pTarget));
            }
            else if (pTarget is IAttrType)
            {
                CheckMatchingRepository(((IAttrType) pTarget));
            }
            else if (pTarget is IObjType)
            {
                CheckMatchingRepository(((IObjType) pTarget));
            }
            else if (pTarget is IRelType)
            {
                CheckMatchingRepository(((IRelType) pTarget));
            }
            else if (pTarget is IAttrDef)
            {
                CheckMatchingRepository(((IAttrDef) pTarget));
            }
            else if (pTarget is IRelAttrDef)
            {
                CheckMatchingRepository(((IRelAttrDef) pTarget));
            }
            else
            {
                // Reached for null and for folders, objects, relationships, parties or any other
                // kind outside the six metadata interfaces above.
                ExceptionHelper.ThrowRuntimeError1001(null, "CheckMatchingRepository: AnnotationTargetType mismatch.");
            }
        }

        /// <summary>
        /// Folders are compared against aqdjtr.wftpci. m_pFolder0 is typed aqdjtr, so its
        /// CAnnFolderImpl instance passes the cast and reaches the owner comparison.
        /// </summary>
        public void CheckMatchingRepository(IFolder pFolder)
        {
            var castObject = pFolder as aqdjtr;

            if (castObject == null || this != castObject.wftpci)
            {
                ExceptionHelper.ThrowModelError2000(null);
            }
        }

        /// <summary>
        /// Objects are cast to the IObjectImpl interface rather than to a concrete class. Any
        /// implementation of that interface is accepted, provided its Repository is this instance.
        /// </summary>
        public void CheckMatchingRepository(IObject pObject)
        {
            var castObject = pObject as RaltaDor.IceNet.Core.Model.Implementation.IObjectImpl;

            if (castObject == null || this != castObject.Repository)
            {
                ExceptionHelper.ThrowModelError2000(null);
            }
        }

        /// <summary>
        /// Relationships are compared against aqdjtq.wccopp.
        /// </summary>
        public void CheckMatchingRepository(IRelationship pRelationship)
        {
            var castObject = pRelationship as aqdjtq;

            if (castObject == null || this != castObject.wccopp)
            {
                ExceptionHelper.ThrowModelError2000(null);
            }
        }

        /// <summary>
        /// Parties are compared against DatabaseParty.mRepository. A party that is not a
        /// DatabaseParty fails just like a null one.
        /// </summary>
        public void CheckMatchingRepository(IParty pParty)
        {
            var castObject = pParty as DatabaseParty;

            if (castObject == null || this != castObject.mRepository)
            {
                ExceptionHelper.ThrowModelError2000(null);
            }
        }

        #endregion
    }

    partial class aqdjtv
    {
        #region extended relationship storage

        /// <summary>
        /// Decides whether a relationship id belongs to an extended relationship type. The part
        /// before the first dot is taken as a relationship type id: for "7.123" that is "7", which
        /// must resolve through TryGetRelTypeById and then be marked extended by IsExtended. An id
        /// with no dot (IndexOf gives -1) or one starting with a dot (gives 0) fails i &gt; 0
        /// before Substring runs.
        /// </summary>
        private bool IsRelshipExtended(string id)
        {
            int i = id.IndexOf('.');
            IRelType dummyRelType;
            // The short-circuit order matters. The lookup runs only when a prefix exists, and
            // IsExtended only ever receives a type the lookup found, so an unknown prefix simply
            // yields false.
            return i > 0 && TryGetRelTypeById(id.Substring(0, i), out dummyRelType) && IsExtended(dummyRelType);
        }

        #endregion

        #region reflection interface

        /// <summary>
        /// Both out parameters are filled from the abstract ImplRegistry property, which is read
        /// once for each. No exception translation happens here.
        /// </summary>
        public void GetImplementationReport(
            out IDictionary<string, IDictionary<string, string>> dcBOMethods,
            out IDictionary<string, IDictionary<string, IList<string>>> dcBOEvents)
        {
            // Both reports come from ImplRegistry, which derived classes supply.
            dcBOMethods = ImplRegistry.GetImplTypeMappings();
            dcBOEvents = ImplRegistry.GetImplTypeListMappings();
        }

        #endregion

        #region concurrent session

        /// <summary>
        /// Lists session entries for the given timestamp straight from SessionGetList. There is no
        /// try/catch here, so a DatabaseImplException reaches the caller untranslated, unlike the
        /// wrapped calls elsewhere in the class.
        /// </summary>
        public SessionEntry[] GetConcurrentSessions(DateTime timestamp)
        {
            SessionEntry[] result;
            Database.SessionGetList(timestamp, out result);
            return result;
        }
        #endregion
    }

    partial class aqdjtv
    {
        #region annotation of IAnnotationTarget instances

        /// <summary>
        /// Resolves the annotation type by name and delegates to the abstract
        /// GetAnnotated(IObjType) that derived classes implement.
        /// </summary>
        public IAnnotationTarget[] GetAnnotated(string annotationTypeName)
        {
            // The argument check runs before the lookup, so a null name fails here rather than
            // inside GetObjTypeByName.
            CCheckImpl.CheckParamNotNull("annotationTypeName", annotationTypeName, true);

            var annotationType = GetObjTypeByName(annotationTypeName);

            return GetAnnotated(annotationType);
        }

        /// <summary>
        /// Returns only the annotated targets that are also T. OfType keeps the order of the
        /// abstract result and drops the rest: with T = IObjType, a result holding two object types
        /// and one package yields an array of the two object types.
        /// </summary>
        public T[] GetAnnotated<T>(IObjType pAnnotationType) where T : IAnnotationTarget
        {
            CCheckImpl.CheckParamNotNull("pAnnotationType", pAnnotationType);

            return GetAnnotated(pAnnotationType).OfType<T>().ToArray();
        }

        /// <summary>
        /// Name-based form of the generic lookup. It validates the name, resolves the type, then
        /// defers to GetAnnotated&lt;T&gt;(IObjType), which checks the resolved type for null once
        /// more.
        /// </summary>
        public T[] GetAnnotated<T>(string annotationTypeName) where T : IAnnotationTarget
        {
            CCheckImpl.CheckParamNotNull("annotationTypeName", annotationTypeName, true);

            var annotationType = GetObjTypeByName(annotationTypeName);

            return GetAnnotated<T>(annotationType);
        }

        #endregion
    }

    partial class aqdjtv
    {
        #region policy mechanism

        #region create policy class

        /// <summary>
        /// Creates a policy class and returns it through the cache. The steps run in this order:
        /// argument checks, the reserved-prefix check, a security log entry, then the database call
        /// and a reload by the new id. The log entry is written before the try block, so a creation
        /// attempt is logged even when the database rejects it.
        /// </summary>
        public IPolicyClass CreatePolicyClass(string name, string displayName, string description)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("displayName", displayName, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("displayName", displayName, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("displayName", displayName);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamHasValidChars("name", name);

            // Names beginning with "System." are refused with error 4463. StartsWith(string)
            // compares case-sensitively under the current culture, so "system.X" is not caught by
            // this test.
            if (name.StartsWith("System."))
            {
                ExceptionHelper.ThrowDatabaseError4463(null, name);
            }

            #endregion

            #region verify and log calling user

            // The warning names UpdateContext.UserName, the user of the database update context,
            // which is not a parameter of this call.
            SecurityUtils.LogWarnFormat(
                   "SEC-1230: User [Name={0}] is creating policy class [Name={1}].",
                    UpdateContext.UserName, name);

            #region Verified, returning IPolicyClass
            try
            {
                string policyClassId;
                // The database returns only the new id. GetPolicyClassById then misses the cache,
                // reads the row back and adds the instance to m_buffPolicyClass.
                Database.PolicyClassCreate(name, displayName, description, out policyClassId);
                return GetPolicyClassById(policyClassId);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                DatabaseImplException databaseImplException = e;
                // A duplicate name is mapped to error 4462 by pairing the
                // PolicyClassNameAlreadyExists code with a lambda that raises it, naming the
                // class. LogAndThrow then receives the exception.
                CCheckImpl.CheckException(databaseImplException,
                                                      DatabaseImplErrorCode.PolicyClassNameAlreadyExists,
                                                      () => { ExceptionHelper.ThrowDatabaseError4462(databaseImplException, name); });
                CCheckImpl.LogAndThrow(databaseImplException);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
            #endregion

            #endregion
        }

        #endregion

        /// <summary>
        /// Loads every policy class from the database and returns them in database order. Each
        /// record goes through NotifyLoadPolicyClass, so a class already in the cache comes back as
        /// the cached instance, and the record's fields are not reapplied to it.
        /// </summary>
        public IPolicyClass[] GetPolicyClasses()
        {
            try
            {
                PolicyClassRecord[] records;
                Database.PolicyClassGetList(out records);

                var result = new List<IPolicyClass>(records.Length);

                foreach (PolicyClassRecord sRecord in records)
                {
                    IPolicyClass pPolicyClass = NotifyLoadPolicyClass(sRecord);
                    result.Add(pPolicyClass);
                }

                return result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Throws database error 4460 when no class has this id; otherwise returns the same
        /// instance as TryGetPolicyClassById.
        /// </summary>
        public IPolicyClass GetPolicyClassById(string id)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("id", id, true);

            #endregion

            IPolicyClass pResult;
            if (!TryGetPolicyClassById(id, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4460(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Looks up a policy class by id, cache first. On a miss it asks the database and caches
        /// the result through NotifyLoadPolicyClass; for an unknown id pResult stays null and false
        /// comes back. A miss is not remembered, so repeated lookups of an unknown id each query
        /// the database.
        /// </summary>
        public bool TryGetPolicyClassById(string id, out IPolicyClass pResult)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("id", id, true);

            #endregion

            try
            {
                #region search in cache

                // m_buffPolicyClass is a List, so this is a linear scan. It compares ids with ==,
                // which is ordinal and case-sensitive for strings.
                pResult = m_buffPolicyClass.Find(policyClass => policyClass.Id == id);

                #endregion

                // The region directive between the if and its block does not change the flow; the
                // braced block that follows is still the body of this if.
                if (pResult == null)
                    #region not cached --> get from database

                {
                    bool bExists;
                    PolicyClassRecord sRecord;

                    Database.PolicyClassGetDetails(id, out bExists, out sRecord);

                    if (bExists)
                    {
                        pResult = NotifyLoadPolicyClass(sRecord);
                    }
                }

                #endregion

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Throws error 4461 for an unknown name. The name itself is checked inside
        /// TryGetPolicyClassByName.
        /// </summary>
        public IPolicyClass GetPolicyClassByName(string name)
        {
            IPolicyClass pResult;
            if (!TryGetPolicyClassByName(name, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4461(null, name);
            }
            return pResult;
        }

        /// <summary>
        /// Same two-step lookup as by id, matched on Name with ordinal comparison; the database
        /// fallback uses PolicyClassGetDetailsByName.
        /// </summary>
        public bool TryGetPolicyClassByName(string name, out IPolicyClass pResult)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);

            #endregion

            try
            {
                #region search in cache

                pResult = m_buffPolicyClass.Find(policyClass => policyClass.Name == name);

                #endregion

                if (pResult == null)
                    #region not cached --> get from database

                {
                    bool bExists;
                    PolicyClassRecord record;

                    Database.PolicyClassGetDetailsByName(name, out bExists, out record);

                    if (bExists)
                    {
                        pResult = NotifyLoadPolicyClass(record);
                    }
                }

                #endregion

                return (pResult != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Returns the cached instance for the record's id, or builds a DbPolicyClass from the
        /// record and adds it. Each load in this class turns a PolicyClassRecord into an
        /// IPolicyClass here, which keeps one instance per id in m_buffPolicyClass. A hit ignores
        /// the record's other fields, so a cached instance keeps the values it was built with.
        /// </summary>
        public IPolicyClass NotifyLoadPolicyClass(PolicyClassRecord sPolicyClass)
        {
            IPolicyClass result = m_buffPolicyClass.Find(policyClass => policyClass.Id == sPolicyClass.Id);

            if (result == null)
            {
                result = new DbPolicyClass(this, sPolicyClass.Id, sPolicyClass.Name, sPolicyClass.DisplayName, sPolicyClass.Description);

                #region cache new element

                m_buffPolicyClass.Add(result);

                #endregion
            }
            return result;
        }

        #region create policy

        /// <summary>
        /// Creates a policy in the given class and returns it through the cache. The order mirrors
        /// CreatePolicyClass: checks, the reserved prefix (error 4468), the warning log, the
        /// database call, and a reload by id. A duplicate name becomes error 4467.
        /// </summary>
        public IPolicy CreatePolicy(string name, string description, IPolicyClass pPolicyClass)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);
            CCheckImpl.CheckParamNotNull("description", description, false);
            CCheckImpl.CheckParamNotNull("pPolicyClass", pPolicyClass);
            CCheckImpl.CheckParamNotTooLong("name", name, ModelUtils.MaxNameLength);
            CCheckImpl.CheckParamNotTooLong("description", description, ModelUtils.MaxDescriptionLength);
            CCheckImpl.CheckParamHasValidChars("name", name);
            CCheckImpl.CheckParamHasValidChars("description", description);
            CCheckImpl.CheckParamHasValidChars("name", name);

            if (name.StartsWith("System."))
            {
                ExceptionHelper.ThrowDatabaseError4468(null, name);
            }

            #endregion

            #region verify and log calling user

            SecurityUtils.LogWarnFormat(
                  "SEC-1240: User [Name={0}] is creating policy [Name={1}].",
                  UpdateContext.UserName, name);

            #region Verified, returning IPolicy

            try
            {
                string policyId;
                Database.PolicyCreate(name, description, pPolicyClass.Id, out policyId);
                // GetPolicyById loads the new row and registers it in both policy maps through
                // NotifyLoadPolicy.
                return GetPolicyById(policyId);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                DatabaseImplException databaseImplException = e;
                CCheckImpl.CheckException(databaseImplException,
                                                      DatabaseImplErrorCode.PolicyNameAlreadyExists,
                                                      () => { ExceptionHelper.ThrowDatabaseError4467(databaseImplException, name); });
                CCheckImpl.LogAndThrow(databaseImplException);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }

            #endregion

            #endregion
        }

        #endregion

        #region get policies for object

        /// <summary>
        /// Returns true when the user's policy level on the object reaches authLevelRequired, or
        /// when the user holds any nonzero level on the System.All profile. For example, level 2
        /// with 3 required and System.All level 0 gives false; the same case with System.All level
        /// 1 gives true. The System.All lookup runs only when the policy level falls short, because
        /// &amp;&amp; stops at a false left operand.
        /// </summary>
        public bool HasPolicyAuthorization(IObject pObject, string userName, int authLevelRequired)
        {
            CCheckImpl.CheckParamNotNull("pObject", pObject);
            CCheckImpl.CheckParamNotNull("userName", userName, true);

            var level = GetPolicyAuthorizationLevel(pObject, userName);
            if (authLevelRequired > level && GetAuthorizationLevel("System.All", userName) == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the user's policy-derived level on an object through PolicyAuthGet, passing the
        /// user name rather than a party id.
        /// </summary>
        public int GetPolicyAuthorizationLevel(IObject pObject, string userName)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("pObject", pObject);
            CCheckImpl.CheckParamNotNull("userName", userName, true);

            #endregion

            // Object ids starting with "a." get level 0 without a database call. For such objects,
            // HasPolicyAuthorization succeeds only through System.All or when the required level
            // is 0 or less.
            if (pObject.Id.StartsWith("a."))
            {
                return 0;
            }

            int authLevel;
            Database.PolicyAuthGet(AuthorizedItemType.Object, pObject.Id, userName, out authLevel);
            return authLevel;
        }

        /// <summary>
        /// <para>Returns all assigned policies for a given object</para>
        /// </summary>
        public IPolicy[] GetPolicies(IObject pObject)
        {
            #region check arguments
            CCheckImpl.CheckParamNotNull("pObject", pObject);
            #endregion

            try
            {
                #region search in database

                PolicyRecord[] temp;
                // Only policies assigned to the object itself are listed; the
                // AuthorizedItemType.Object argument selects that kind of assignment.
                Database.PolicyGetList(pObject.Id, AuthorizedItemType.Object, out temp);

                var result = new List<IPolicy>(temp.Length);

                foreach (PolicyRecord sRecord in temp)
                {
                    // NotifyLoadPolicy returns the cached instance when the id is known, so this
                    // array shares instances with GetPolicyById.
                    IPolicy pPolicy = NotifyLoadPolicy(sRecord);
                    result.Add(pPolicy);
                }

                #endregion

                return result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Throwing form of HasPolicyAuthorization. It runs the same test, but a failure raises
        /// authorization error 4422 with the object id, the level found and the level required. The
        /// argument checks happen inside GetPolicyAuthorizationLevel.
        /// </summary>
        public void CheckPolicyAuthorization(IObject pObject, string userName, int authLevelRequired)
        {
            var level = GetPolicyAuthorizationLevel(pObject, userName);
            if (authLevelRequired > level && GetAuthorizationLevel("System.All", userName) == 0)
            {
                ExceptionHelper.ThrowAuthorizationError4422(null, pObject.Id, level, authLevelRequired);
            }
        }

        #endregion

        #region get policies

        /// <summary>
        /// Lists every policy in the database, passing each record through NotifyLoadPolicy so that
        /// known ids return their cached instances.
        /// </summary>
        public IPolicy[] GetPolicies()
        {
            try
            {
                PolicyRecord[] records;
                Database.PolicyGetList(out records);

                var result = new List<IPolicy>(records.Length);

                foreach (PolicyRecord sPolicyRecord in records)
                {
                    IPolicy pPolicy = NotifyLoadPolicy(sPolicyRecord);
                    result.Add(pPolicy);
                }

                return result.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CCheckImpl.LogAndThrow(e);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Throws error 4465 when no policy has this id.
        /// </summary>
        public IPolicy GetPolicyById(string id)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("id", id, true);

            #endregion

            IPolicy pResult;
            if (!TryGetPolicyById(id, out pResult))
            {
                ExceptionHelper.ThrowDatabaseError4465(null, id);
            }
            return pResult;
        }

        /// <summary>
        /// Cache-first lookup in the id map. TryGetValue sets pPolicy to null on a miss, so when
        /// the database has no row either, the method returns false with a null out value.
        /// </summary>
        public bool TryGetPolicyById(string id, out IPolicy pPolicy)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("id", id, true);

            #endregion

            try
            {
                #region search in cache

                if (!m_buffPolicyById.TryGetValue(id, out pPolicy))

                #endregion
                {
                    #region not cached --> get from database

                    bool bExists;
                    PolicyRecord sRecord;

                    Database.PolicyGetDetails(id, out bExists, out sRecord);

                    if (bExists)
                    {
                        pPolicy = NotifyLoadPolicy(sRecord);
                    }

                    #endregion
                }
                return (pPolicy != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Throws error 4466 for an unknown name; the name is checked inside TryGetPolicyByName.
        /// </summary>
        public IPolicy GetPolicyByName(string name)
        {
            IPolicy result;
            if (!TryGetPolicyByName(name, out result))
            {
                ExceptionHelper.ThrowDatabaseError4466(null, name);
            }
            return result;
        }

        /// <summary>
        /// Cache-first lookup in the name map, falling back to PolicyGetDetailsByName. The map key
        /// is the name the policy had when it was loaded or last renamed through
        /// NotifyRenamePolicy.
        /// </summary>
        public bool TryGetPolicyByName(string name, out IPolicy pPolicy)
        {
            #region check arguments

            CCheckImpl.CheckParamNotNull("name", name, true);

            #endregion

            try
            {
                #region search in cache

                if (!m_buffPolicyByName.TryGetValue(name, out pPolicy))

                #endregion
                {
                    #region not cached --> get from database

                    bool bExists;
                    PolicyRecord sRecord;

                    Database.PolicyGetDetailsByName(name, out bExists, out sRecord);

                    if (bExists)
                    {
                        pPolicy = NotifyLoadPolicy(sRecord);
                    }

                    #endregion
                }

                return (pPolicy != null);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException exception)
            {
                CCheckImpl.LogAndThrow(exception);
                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Turns a policy record into the single shared instance for its id. On a miss it builds a
        /// PolicyImpl and registers it in both maps. The two maps must stay in step, since lookups
        /// by id and by name each consult only their own map.
        /// </summary>
        public IPolicy NotifyLoadPolicy(PolicyRecord sPolicy)
        {
            #region search in cache
            IPolicy policy;
            if (!m_buffPolicyById.TryGetValue(sPolicy.Id, out policy))
            {
                #region not cached --> load from database
                policy = new PolicyImpl(this, sPolicy.Id, sPolicy.Name, sPolicy.Description, sPolicy.ClassId);

                #region cache new element

                // Both maps are filled together here. NotifyDeletePolicy, NotifyRenamePolicy and
                // ResetBuffer also change these maps.
                m_buffPolicyById.Add(sPolicy.Id, policy);
                m_buffPolicyByName.Add(sPolicy.Name, policy);

                #endregion

                #endregion

                #endregion
            }
            return policy;
        }

        #endregion

        #region notifications

        /// <summary>
        /// Drops a deleted policy class from the cache. List.Remove uses Equals, so unless
        /// DbPolicyClass overrides it, the argument must be the cached instance itself. Removing an
        /// item that is not there does nothing.
        /// </summary>
        public void NotifyDeletePolicyClass(IPolicyClass pPolicyClass)
        {
            m_buffPolicyClass.Remove(pPolicyClass);
        }

        /// <summary>
        /// Removes the policy from both maps by its current Id and Name; Dictionary.Remove ignores
        /// keys that are not present.
        /// </summary>
        public void NotifyDeletePolicy(IPolicy pPolicy)
        {
            m_buffPolicyById.Remove(pPolicy.Id);
            m_buffPolicyByName.Remove(pPolicy.Name);
        }

        /// <summary>
        /// Moves a cached policy from oldName to newName in the name map; the id map needs no
        /// change because the id stays the same. Runtime error 1001 is raised when oldName is not
        /// cached, and also when it maps to an instance other than pPolicy.
        /// </summary>
        public void NotifyRenamePolicy(IPolicy pPolicy, string oldName, string newName)
        {
            IPolicy pPolicy_;
            if (!m_buffPolicyByName.TryGetValue(oldName, out pPolicy_))
            {
                ExceptionHelper.ThrowRuntimeError1001(null,
                "CRepositoryImplBase.NotifyRenamePolicy: name ["
                + oldName + "] not found.");
            }
            if (pPolicy_ != pPolicy)
            {
                ExceptionHelper.ThrowRuntimeError1001(null, "CRepositoryImplBase.NotifyRenamePolicy: name mismatch.");
            }
            m_buffPolicyByName.Remove(oldName);
            // The indexer is used rather than Add, so an entry already stored under newName is
            // overwritten instead of throwing.
            m_buffPolicyByName[newName] = pPolicy;
        }

        #endregion
        #endregion
    }
}
