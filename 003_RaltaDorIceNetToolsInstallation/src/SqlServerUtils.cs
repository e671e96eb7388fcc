/*
 * Lists the SQL Server instances installed on the local machine by reading the registry under
 * HKEY_LOCAL_MACHINE. Instance names are the value names of an "Instance Names\SQL" key. Each
 * value's data is an instance ID, and that ID names the subkey whose Setup key holds the edition
 * and version. Both the native and the Wow6432Node path are read, and any exception ends the
 * listing with an ApplicationException.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Tools.Installation
{
    public class SqlServerUtils
    {
        //============================================================================
        /// <summary>
        /// Logger instance.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.to.in");

        // ==========================================================================
        public class SqlServerInstance
        {
            /// <summary>
            /// Registry value name found under Instance Names\SQL.
            /// </summary>
            public string Name;
            /// <summary>
            /// Read as a string from the instance's Setup subkey. It is null when that value is
            /// absent.
            /// </summary>
            public string Edition;
            public string Version;
        }

        // ==========================================================================
        /// <summary>
        /// Retrieves all SQL server instances that are installed on the local machine.
        /// </summary>
        /// <returns>List of SQL Server instances.</returns>
        public static List<SqlServerInstance> GetLocalServerInstances()
        {
            s_pLog.Info("Retrieving local SQL Server instances...");
            var res = new List<SqlServerInstance>();
            try
            {
                // Both paths are searched in turn. An instance listed under both paths is added
                // once per path, because the results are not merged.
                var mssqlPaths = new string[] { "Software\\Microsoft\\Microsoft SQL Server", "Software\\Wow6432Node\\Microsoft\\Microsoft SQL Server" };
                foreach (var mssqlPath in mssqlPaths)
                {
                    var mssqlVersionsKey = mssqlPath + "\\Instance Names\\SQL";

                    using (var mssqlInstanceNames = Registry.LocalMachine.OpenSubKey(mssqlVersionsKey, false))
                    {
                        // A missing key for a path is skipped, so a machine without SQL Server
                        // yields an empty list.
                        if (mssqlInstanceNames != null)
                        {
                            foreach (var instanceName in mssqlInstanceNames.GetValueNames())
                            {
                                s_pLog.InfoFormat("Found SQL Server instance [Name={0}].", instanceName);
                                var instanceId = (string)mssqlInstanceNames.GetValue(instanceName);
                                s_pLog.InfoFormat("Found instance ID for SQL Server instance [Name={0}]: [{1}].", instanceName, instanceId);

                                // For example, value INST1 holding ID X under the first path leads
                                // to the key Software\Microsoft\Microsoft SQL Server\X.
                                var mssqlInstanceKey = mssqlPath + "\\" + instanceId;
                                using (var mssqlInstance = Registry.LocalMachine.OpenSubKey(mssqlInstanceKey, false))
                                {
                                    if (mssqlInstance != null)
                                    {
                                        var si = new SqlServerInstance();
                                        si.Name = instanceName;
                                        // The Setup subkey is required here. If it is absent,
                                        // reading from it throws, and the catch below turns that
                                        // into an ApplicationException for the whole listing.
                                        using (var setupNode = mssqlInstance.OpenSubKey("Setup", false))
                                        {
                                            si.Edition = (string)setupNode.GetValue("Edition");
                                            si.Version = (string)setupNode.GetValue("Version");
                                        }

                                        s_pLog.InfoFormat("Retrieved SQL Server instance [Name={0}], [Edition={1}], [Version={2}].", si.Name, si.Edition, si.Version);
                                        res.Add(si);
                                    }
                                    else
                                    {
                                        s_pLog.InfoFormat("Cannot access Microsoft SQL Server registry key [{0}].", mssqlInstanceKey);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The caught exception is logged and kept as the inner exception. No partial list
                // is returned.
                var msg = "Error retrieving local SQL Server instances: " + e.Message;
                s_pLog.Error(msg, e);
                throw new ApplicationException(msg, e);
            }

            return res;
        }
    }
}
