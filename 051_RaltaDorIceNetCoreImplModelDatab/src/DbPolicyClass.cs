namespace RaltaDor.IceNet.CoreImpl.Model.Database;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Names that start with "System." mark system policy classes. Such a class cannot be renamed,
/// edited or destroyed, and no other class may take that prefix.
/// </summary>
[DebuggerDisplay("Id:[{Id}], Name:[{Name}]")]
public class DbPolicyClass : IPolicyClass
{
    #region （构造函数）

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="pRepository">Element repository</param>
    /// <param name="id">Internal ID</param>
    /// <param name="name">Name</param>
    /// <param name="displayName">User-facing name</param>
    /// <param name="description">Description</param>
    public DbPolicyClass(
        aqdjtv pRepository,
        string id,
        string name,
        string displayName,
        string description)
    {
        mId = id;
        mName = name;
        mDisplayName = displayName;
        mDescription = description;

        mRepository = pRepository;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the internal ID.
    /// </summary>
    public string Id => mId;

    /// <summary>
    /// Gets / sets the name.
    /// </summary>
    /// <exception cref="IceNetUserException">
    /// When pValue is null or empty:<br />
    /// <see cref="IceNetUserException.Error"/>.<see cref="AppErrorData.ErrorNumber"/> =
    /// <see cref="ApplicationErrorCode.ncDbInvalidElementName"/>.<br />
    /// <br />
    /// When pValue exceeds maximum length:<br />
    /// <see cref="IceNetUserException.Error"/>.<see cref="AppErrorData.ErrorNumber"/> 
    /// = <see cref="ApplicationErrorCode.ncDbNameTooLong"/><br />
    /// <br />
    /// When the object is the root item:<br />
    /// <see cref="IceNetUserException.Error"/>.<see cref="AppErrorData.ErrorNumber"/> 
    /// = <see cref="ApplicationErrorCode.ncDbNameOfSystemIsImmutable"/><br />
    /// <br />
    /// Attempting to set an element's name to a name that begins with 
    /// <c>"System."</c>:<br />
    /// <see cref="IceNetUserException.Error"/>.<see cref="AppErrorData.ErrorNumber"/> 
    /// = <see cref="ApplicationErrorCode.ncDbNameOfSystemFolderIsSubImmutable"/>
    /// </exception>
    public string Name
    {
        get => mName;
        // The setter sends all three values together, and the unchanged ones come from the current
        // fields.
        set => UpdatePolicyClass(value, mDisplayName, mDescription);
    }

    /// <summary>
    /// Gets / sets the user-facing name.
    /// </summary>
    /// <seealso cref="Name"/>
    /// <exception cref="IceNetUserException">
    /// When pValue exceeds maximum length:<br />
    /// <see cref="IceNetUserException.Error"/>.<see cref="AppErrorData.ErrorNumber"/> 
    /// = <see cref="ApplicationErrorCode.ncDbDisplayNameTooLong"/>
    /// </exception>
    public string DisplayName
    {
        get => mDisplayName;
        set => UpdatePolicyClass(mName, value, mDescription);
    }

    /// <summary>
    /// Gets / sets the description.
    /// </summary>
    /// <exception cref="IceNetUserException">
    /// When pDescription exceeds maximum length:<br />
    /// <see cref="IceNetUserException.Error"/>.<see cref="AppErrorData.ErrorNumber"/> 
    /// = <see cref="ApplicationErrorCode.ncDbDescriptionTooLong"/>
    /// </exception>
    public string Description
    {
        get => mDescription;
        set => UpdatePolicyClass(mName, mDisplayName, value);
    }

    #endregion

    /// <summary>
    /// The system check and the audit entry both come before any database work, so a refused
    /// destroy on a system class leaves no trace beyond the exception.
    /// </summary>
    public void Destroy()
    {
        // System policy classes may not be destroyed
        if (Name.StartsWith("System."))
            qwqhkm.gpnwew(null, Name);

        // This log entry records the attempt, so it is written even if the delete fails later, for
        // example when policies still use the class.
        qwqhlg.eirsxj("SEC-1233: User [Name={0}] is destroying policy class [Name={1}].",
            ((IDatabaseRepository)mRepository).UpdateContext.UserName, Name);

        // Destroy database object
        try
        {
            // The class leaves the repository before the delete. If the delete is refused because
            // linked policies remain, the class is not put back.
            mRepository.NotifyDeletePolicyClass(this);
            ((IDatabaseRepository)mRepository).Database.PolicyClassDelete(mId);
        }
        catch (IceNetRuntimeException)
        {
            // Skip, handled previously
            throw;
        }
        catch (DatabaseImplException e)
        {
            // PO_CLASS_INTERNAL_ID pk: A record with a matching primary key was
            // successfully deleted.
            CCheckImpl.CheckException(e, DatabaseImplErrorCode.PolicyClassIdNotFound,
                () => qwqhkm.gpnwet(e, mId));

            // PO_QUERY_CLASS_PO_CLSS_FK constraint: A dependent record was found, thus the
            // integrity constraint has been violated. 
            CCheckImpl.CheckException(e, DatabaseImplErrorCode.PolicyClassReferenced,
                () => qwqhkm.gpnwex(e, mId));

            // Other exceptions
            CCheckImpl.LogAndThrow(e);
        }
        catch (Exception e)
        {
            throw qwqhkm.gpnvzc(e);
        }
    }

    /// <summary>
    /// Common code for saving name, display name and description
    /// </summary>
    protected void UpdatePolicyClass(string name, string displayName, string description)
    {
        var pName = name;
        // Check input parameters

        CCheckImpl.CheckParamNotNull("name", pName, true);
        // The description may be empty, but the name and display name are checked more strictly.
        CCheckImpl.CheckParamNotNull("displayName", displayName, true);
        CCheckImpl.CheckParamNotNull("description", description, false);

        // Insert database-specific length checks
        CCheckImpl.CheckParamNotTooLong("name", pName, qwqhkq.ynapid);
        CCheckImpl.CheckParamNotTooLong("displayName", displayName, qwqhkq.ynapie);
        CCheckImpl.CheckParamNotTooLong("description", description, qwqhkq.ynapig);

        // Enforce maximum string lengths
        CCheckImpl.CheckParamHasValidChars("name", pName);
        CCheckImpl.CheckParamHasValidChars("displayName", displayName);
        CCheckImpl.CheckParamHasValidChars("description", description);

        // Make sure sum-zero requirement is not violated
        CCheckImpl.CheckParamHasValidFileName("name", pName);

        // System policy classes may not be changed, and no name may take the system prefix
        if (Name.StartsWith("System."))
            qwqhkm.gpnwew(null, Name);

        // A system class is refused on any change, even one to its display name or description
        // only. This check stops an ordinary class from being renamed into the system prefix.
        if (pName.StartsWith("System."))
            qwqhkm.gpnwew(null, pName);

        // SDAG/security logging
        if (pName != Name)
            qwqhlg.eirsxj(
                "SEC-1231: User [Name={0}] is renaming policy class [Name={1}] to [Name={2}].",
                ((IDatabaseRepository)mRepository).UpdateContext.UserName, Name, pName);

        // Save the name in the database
        try
        {
            ((IDatabaseRepository)mRepository).Database.PolicyClassUpdate(
                Id, 
                pName,
                displayName,
                description);

            // The fields are updated only after PolicyClassUpdate succeeds. The rename log entry
            // is written before that, so it also records renames that later fail.
            mName = pName;
            mDisplayName = displayName;
            mDescription = description;
        }
        catch (IceNetRuntimeException)
        {
            // Skip, handled previously
            throw;
        }
        catch (DatabaseImplException e)
        {
            // PO_CLASS_INTERNAL_ID pk: A record with a matching primary key was
            // successfully updated.
            CCheckImpl.CheckException(e, DatabaseImplErrorCode.PolicyClassIdNotFound,
                () => qwqhkm.gpnwet(e, mId));

            // PO_CLASS_NAME_AK: A unique constraint violation. 
            CCheckImpl.CheckException(e, DatabaseImplErrorCode.PolicyClassNameAlreadyExists,
                () => qwqhkm.gpnwev(e, pName));

            // Other exceptions
            CCheckImpl.LogAndThrow(e);
        }
        catch (Exception e)
        {
            throw qwqhkm.gpnvzc(e);
        }
    }

    /// <summary>
    /// The element repository
    /// </summary>
    protected aqdjtv mRepository;

    #region （私有字段）

    private string mId;
    private string mName;
    private string mDisplayName;

    private string mDescription;

    #endregion

    /// <summary>
    /// Each stored record is turned into an IPolicy through the repository, and the order the
    /// database returns is kept.
    /// </summary>
    public IPolicy[] GetPolicies()
    {
        try
        {
            PolicyRecord[] records;
            ((IDatabaseRepository)mRepository).Database.PolicyClassGetPolicies(Id, out records);

            // The list is sized from records.Length, so this assumes PolicyClassGetPolicies sets
            // records to an array rather than null.
            var result = new List<IPolicy>(records.Length);
            IPolicy policy;
            foreach (var rec in records)
            {
                policy = mRepository.NotifyLoadPolicy(rec);
                result.Add(policy);
            }

            return result.ToArray();
        }
        catch (IceNetRuntimeException)
        {
            // Skip, handled previously
            throw;
        }

        catch (DatabaseImplException e)
        {
            // PO_CLASS_INTERNAL_ID pk: successfully retrieved
            CCheckImpl.CheckException(e, DatabaseImplErrorCode.PolicyClassIdNotFound,
                () => qwqhkm.gpnwet(e, Id));

            // Other exceptions
            CCheckImpl.LogAndThrow(e);

            // Unlike the other handlers, this one rethrows the database exception when the
            // handlers above return, so the method never falls through without a return value.
            throw;
        }
        catch (Exception e)
        {
            throw qwqhkm.gpnvzc(e);
        }
    }
}
