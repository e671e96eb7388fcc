/*
 * Exposes create, update, delete and lookup operations for qualifications as service methods,
 * working through the inherited Repository. Each method checks its parameters (if it has any),
 * then authorization on "System.Management", and only then touches the repository. The writes
 * (create, update, delete) demand Read and Write levels and run their repository changes inside
 * Repository.ExecuteTransaction, while the reads demand only Read and use no transaction. Every
 * method that returns data copies the four fields of an IQualification into a fresh
 * QualificationAdminQualificationInfo, so callers receive that info class rather than the
 * repository object.
 */
using System;
using System.ComponentModel;

using System.Linq;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>
    /// Holds no instance state of its own; Repository and CheckAuthorization come from the
    /// IceNetService base, and IQualificationAdminService is the contract it implements.
    /// </summary>
    public class QualificationAdminService : IceNetService, IQualificationAdminService
    {
        /// <summary>
        /// One logger shared by all instances and subclasses, created once when the type is
        /// initialized, under the category string passed to LoggingUtils.GetLogger.
        /// </summary>
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.pf.sv");

        /// <summary>
        /// Creates a qualification from the three fields of the create info, naming its argument
        /// "QualificationCreateInfo" and its result "Qualification" through the ServiceParameter
        /// attributes.
        /// </summary>
        [ServiceMethod,
         ServiceCategory("IceNet.Administration"),
         ServiceCategory("IceNet.QualificationAdmin"),
         Description("Creates a qualification.")]
        [return: ServiceRequired]
        [return: ServiceParameter("Qualification")]
        [return: Description("The qualification.")]
        public QualificationAdminQualificationInfo QualificationAdminQualificationCreate(
                                        [ServiceRequired]
                                        [ServiceParameter("QualificationCreateInfo")]
                                        [Description("QualificationCreateInfo.")]
                                        QualificationAdminQualificationCreateInfo pQualificationCreateInfo)
        {
            // Check params
            ExceptionUtils.CheckParamNotNull("QualificationCreateInfo", pQualificationCreateInfo);
            // The null check on the whole info object must come first, because the checks below
            // dereference it to read its fields.
            ExceptionUtils.CheckParamNotNull("QualificationCreateInfo.Name", pQualificationCreateInfo.Name, true);
            // DisplayName gets the same strict check here, as in the update call.
            ExceptionUtils.CheckParamNotNull("QualificationCreateInfo.DisplayName", pQualificationCreateInfo.DisplayName, true);
            // Description uses the two-argument form, without the true flag that Name and
            // DisplayName pass.
            ExceptionUtils.CheckParamNotNull("QualificationCreateInfo.Description", pQualificationCreateInfo.Description);

            // Check authorization
            CheckAuthorization("System.Management", AuthorizationLevel.Read | AuthorizationLevel.Write);

            // Code section transactional
            IQualification qualification = null;
            // qualification is declared outside the delegate so the value assigned inside can be
            // read after ExecuteTransaction returns; the anonymous method captures the local
            // variable itself, not a copy.
            Repository.ExecuteTransaction(delegate
            {
                // Only the create call sits inside the transaction; the create info carries no Id,
                // so the Id returned below is whatever the created IQualification reports.
                qualification = Repository.CreateQualification(pQualificationCreateInfo.Name, pQualificationCreateInfo.DisplayName, pQualificationCreateInfo.Description);
            }
            );

            // The response is built after the transaction from the repository object rather than
            // from the input, so it carries the new Id alongside the stored Name, DisplayName and
            // Description.
            return new QualificationAdminQualificationInfo()
            {
                Id = qualification.Id,
                Name = qualification.Name,
                DisplayName = qualification.DisplayName,
                Description = qualification.Description
            };
        }

        /// <summary>
        /// Overwrites Name, DisplayName and Description of the qualification found by Id; the Id
        /// itself is never changed, and the argument is the full info class because it must carry
        /// that Id.
        /// </summary>
        [ServiceMethod,
         ServiceCategory("IceNet.Administration"),
         ServiceCategory("IceNet.QualificationAdmin"),
         Description("Updates a qualification.")]
        [return: ServiceRequired]
        [return: ServiceParameter("Qualification")]
        [return: Description("The qualification.")]
        public QualificationAdminQualificationInfo QualificationAdminQualificationUpdate(
                                        [ServiceRequired]
                                        [ServiceParameter("QualificationUpdateInfo")]
                                        [Description("QualificationUpdateInfo.")]
                                        QualificationAdminQualificationInfo pQualificationUpdateInfo)
        {
            // Check params
            ExceptionUtils.CheckParamNotNull("QualificationUpdateInfo", pQualificationUpdateInfo);
            // Id is checked with the flag because it is the only key used to find the
            // qualification to change.
            ExceptionUtils.CheckParamNotNull("QualificationUpdateInfo.Id", pQualificationUpdateInfo.Id, true);
            // Name and DisplayName get the same strict check, as in the create call.
            ExceptionUtils.CheckParamNotNull("QualificationUpdateInfo.Name", pQualificationUpdateInfo.Name, true);
            ExceptionUtils.CheckParamNotNull("QualificationUpdateInfo.DisplayName", pQualificationUpdateInfo.DisplayName, true);
            // As in create, Description is checked without the true flag that Id, Name and
            // DisplayName pass.
            ExceptionUtils.CheckParamNotNull("QualificationUpdateInfo.Description", pQualificationUpdateInfo.Description);

            // Check authorization
            CheckAuthorization("System.Management", AuthorizationLevel.Read | AuthorizationLevel.Write);

            // Retrieve existing qualification
            IQualification qualification = Repository.GetQualificationById(pQualificationUpdateInfo.Id);

            // Code section transactional
            Repository.ExecuteTransaction(delegate
            {
                // The lookup ran before the transaction, so only these three assignments fall
                // inside it; all three fields are replaced, not merged, so changing only
                // DisplayName from "A" to "B" still requires Name and Description to be resent
                // with their current values.
                qualification.Name = pQualificationUpdateInfo.Name;
                // Written after the strict check on DisplayName above.
                qualification.DisplayName = pQualificationUpdateInfo.DisplayName;
                qualification.Description = pQualificationUpdateInfo.Description;
            }
            );

            // The returned info is read back from the same object that was just modified, so it
            // mirrors the values assigned inside the transaction.
            return new QualificationAdminQualificationInfo()
            {
                Id = qualification.Id,
                Name = qualification.Name,
                DisplayName = qualification.DisplayName,
                Description = qualification.Description
            };
        }

        /// <summary>
        /// Deletes the qualification with the given id; the method returns nothing, so the caller
        /// gets no copy of the removed data.
        /// </summary>
        [ServiceMethod,
         ServiceCategory("IceNet.Administration"),
         ServiceCategory("IceNet.QualificationAdmin"),
         Description("Deletes a qualification.")]
        public void QualificationAdminQualificationDelete(
                                        [ServiceRequired]
                                        [ServiceParameter("ID")]
                                        [Description("Qualification ID.")]
                                        String id)
        {
            // Check params
            ExceptionUtils.CheckParamNotNull("ID", id, true);

            // Check authorization
            CheckAuthorization("System.Management", AuthorizationLevel.Read | AuthorizationLevel.Write);

            // Retrieve existing qualification
            IQualification qualification = Repository.GetQualificationById(id);

            // Code section transactional
            Repository.ExecuteTransaction(delegate
            {
                // The object is fetched before the transaction and only Destroy runs inside it;
                // the qualification is not read again afterwards.
                qualification.Destroy();
            }
            );
        }

        /// <summary>
        /// Reads one qualification by id; being a read, it asks only for the Read level and opens
        /// no transaction.
        /// </summary>
        [ServiceMethod,
         ServiceCategory("IceNet.Administration"),
         ServiceCategory("IceNet.QualificationAdmin"),
         Description("Retrieves a qualification by ID.")]
        [return: ServiceRequired]
        [return: ServiceParameter("Qualification")]
        [return: Description("The qualification.")]
        public QualificationAdminQualificationInfo QualificationAdminQualificationGet(
                                        [ServiceRequired]
                                        [ServiceParameter("ID")]
                                        [Description("Qualification ID.")]
                                        String id)
        {
            // Check params
            ExceptionUtils.CheckParamNotNull("ID", id, true);

            // Check authorization
            CheckAuthorization("System.Management", AuthorizationLevel.Read);

            // Retrieve existing qualification
            IQualification qualification = Repository.GetQualificationById(id);

            // This is the same four-field copy as in create and update, so every call that returns
            // a qualification hands back the same shape.
            return new QualificationAdminQualificationInfo()
            {
                Id = qualification.Id,
                Name = qualification.Name,
                DisplayName = qualification.DisplayName,
                Description = qualification.Description
            };
        }

        /// <summary>
        /// Works like the id lookup except that the key is the name, resolved by
        /// Repository.GetQualificationByName; the name must pass the flagged check before
        /// authorization is tested.
        /// </summary>
        [ServiceMethod,
         ServiceCategory("IceNet.Administration"),
         ServiceCategory("IceNet.QualificationAdmin"),
         Description("Retrieves a qualification by name.")]
        [return: ServiceRequired]
        [return: ServiceParameter("Qualification")]
        [return: Description("The qualification.")]
        public QualificationAdminQualificationInfo QualificationAdminQualificationGetByName(
                                        [ServiceRequired]
                                        [ServiceParameter("Name")]
                                        [Description("Qualification Name.")]
                                        String name)
        {
            // Check params
            ExceptionUtils.CheckParamNotNull("Name", name, true);

            // Check authorization
            CheckAuthorization("System.Management", AuthorizationLevel.Read);

            // Retrieve existing qualification
            IQualification qualification = Repository.GetQualificationByName(name);

            return new QualificationAdminQualificationInfo()
            {
                Id = qualification.Id,
                Name = qualification.Name,
                DisplayName = qualification.DisplayName, 
                Description = qualification.Description
            };
        }

        /// <summary>
        /// Lists every qualification the repository returns, with no parameters and no paging, so
        /// authorization is the only check. ToArray forces the lazy Select to run before returning,
        /// and an empty sequence yields an empty array.
        /// </summary>
        [ServiceMethod,
         ServiceCategory("IceNet.Administration"),
         ServiceCategory("IceNet.QualificationAdmin"),
         Description("Retrieves all qualifications.")]
        [return: ServiceRequired]
        [return: ServiceParameter("Qualifications")]
        [return: Description("The qualifications.")]
        public QualificationAdminQualificationInfo[] QualificationAdminQualificationGetList()
        {
            // Check authorization
            CheckAuthorization("System.Management", AuthorizationLevel.Read);

            // Retrieve result
            return Repository.GetQualifications().Select(qualification => new QualificationAdminQualificationInfo()
            {
                Id = qualification.Id,
                Name = qualification.Name,
                DisplayName = qualification.DisplayName, 
                Description = qualification.Description
            }).ToArray();
        }
    }
}
