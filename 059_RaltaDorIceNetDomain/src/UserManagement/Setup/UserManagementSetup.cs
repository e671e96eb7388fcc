/*
 * Installs the user management data model from an XML resource embedded in the assembly, then gets
 * or creates a Users folder under the repository root. Setup runs the two steps in order and
 * reports progress through Log. On failure it logs the exception message and stack trace, then
 * rethrows so the caller sees the error.
 */
using System;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Domain.UserManagement.Setup
{
    /// <inheritdoc />
    /// <summary>
    /// <see cref="UserManagementConfig"/>   setup handler
    /// </summary>
    public class UserManagementSetup : SetupBase
    {
        #region Constructor

        /// <summary>
        /// Creates <see cref="UserManagementSetup"/>  instance
        /// </summary>
        /// <param name="pRepository">Database repository</param>
        /// <param name="sbMessages">stringbuilder for messages</param>
        public UserManagementSetup(IDatabaseRepository pRepository, StringBuilder sbMessages) : base(pRepository, sbMessages)
        {
        }


        #endregion

        #region Methods

        public void Setup()
        {
            Log("Starting UserManagement installation...");
            try
            {
                Log("Installing UserManagement model...");
                // The model goes in before the folders, and InstallFolders is skipped if model
                // installation throws.
                InstallModel();

                Log("Installing UserManagement folders...");
                InstallFolders();
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                Log("------------");
                Log(ex.StackTrace);
                // Because the exception is rethrown, the closing done message is logged only when
                // both steps succeed.
                throw;
            }
            Log("...done.");
        }

        private void InstallModel()
        {
            var lUserManagementModel = ReflectionUtils.GetXmlResource(typeof(UserManagementConfig).Assembly, "RaltaDor.IceNet.Domain.UserManagement.ModelXml.IceNet.UserManagement.icemodel");
            IXmlModelUpdater lXmlUpdater = XmlFactory.CreateModelUpdater(Repository);
            lXmlUpdater.UseAdvancedAnalysis = true;
            // Only the Model child of the resource's root element is handed to the updater.
            lXmlUpdater.UpdateModel(lUserManagementModel.DocumentElement["Model"]);
        }

        private void InstallFolders()
        {
            GetOrCreateFolder(Repository, "IceNet.UserManagement", Repository.RootFolder, "Users");
        }

        #endregion
    }
}
