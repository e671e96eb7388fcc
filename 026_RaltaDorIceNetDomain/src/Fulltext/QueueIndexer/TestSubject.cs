/*
 * Test commands for the fulltext indexer. One checks files from disk into the repository as file
 * objects and queues an update index task for each new file. The other builds a small object model
 * with a relation and a folder that grants read access, then queues an index task whose
 * authorization is found by following that relation. Both commands open repository access, write
 * inside repository transactions and pass the collected tasks to the fulltext service in one
 * submit call.
 */
using System.Collections.Generic;
using System.IO;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Service;
using RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Domain.Fulltext.QueueIndexer
{
	/// <summary>
	/// Groups the nested command classes under the subject name test; the class itself keeps no
	/// state.
	/// </summary>
	[Subject("test", Description = "Test functions.")]
	public class TestSubject
	{
		public TestSubject ()
		{
		}

		[Command ("checkin", Description = "Creates documents and queue items.")]
		public class CheckinCommand : FulltextCommandBase<CheckinCommand.CommandLineArguments>
		{
			public CheckinCommand (string[] args)
				: base (args)
			{
			}

			/// <summary>
			/// Returns -1 when no file source is given and 0 otherwise, once all files are checked
			/// in and their tasks are submitted.
			/// </summary>
			public override int DoExecute ()
			{
				IFolder lbaseFolder;
				FileInfo[] lvllfInfo;
				// When both are given, /filename wins over /directory. The directory branch lists
				// files in that directory, and in all its subdirectories only when
				// /includeSubfolders is set.
				if (!string.IsNullOrEmpty (Arguments.FileName)) {
					lvllfInfo = new FileInfo[] { new FileInfo (Arguments.FileName) };
				}
				else if (!string.IsNullOrEmpty (Arguments.DirectoryName))
					lvllfInfo = new DirectoryInfo (Arguments.DirectoryName).GetFiles ("*", Arguments.IncludeSubFolders ? System.IO.SearchOption.AllDirectories : System.IO.SearchOption.TopDirectoryOnly);
				else {
					System.Console.WriteLine ("Either argument /filename or /directory must be set.");
					return -1;
				}

				// The access scope covers every transaction below and the final submit, so the
				// service call runs while the repository is still open.
				using (IceNetApplication.AccessRepository ()) {
					var lRepository = IceNetApplication.Repository;
					lbaseFolder = lRepository.GetFolder (Arguments.FolderId);
					List<FulltextIndexTask> lltTasks = new List<FulltextIndexTask> ();
					// Iterations repeats the whole file set, so 3 iterations over 2 files create 6
					// file objects and 6 tasks, reusing the same names. Zero or a negative count
					// creates nothing and submits an empty list.
					for (int i = 0; i < Arguments.Iterations; i++)
						foreach (var lFileInfo in lvllfInfo) {

							System.Console.WriteLine ("Checking in file " + lFileInfo.FullName);
							IFile lFile = null;
							// Each file gets its own transaction. lFile is set inside the lambda
							// and read after ExecuteTransaction returns, so this relies on the
							// lambda having run by then.
							IceNetApplication.Repository.ExecuteTransaction (new Transactional (() => {
								lFile = lRepository.GetObjTypeByName ("Core.File").Create<IFile> (lbaseFolder, lFileInfo.Name, "");
								lFile.WriteContent (true, "", Arguments.VaultName, lFileInfo.Name, System.IO.File.ReadAllBytes (lFileInfo.FullName));
							}));
							// AdditionalText carries the file name along with the task.
							var lTask = new FulltextIndexTask (FulltextIndexTaskType.Update, FulltextIndexItemType.File, lFile.Id, -1) {
								AdditionalText = lFile.Name
							};
							lltTasks.Add (lTask);
						}
					// All tasks go to the service in one batch, only after every file has been
					// written.
					IceNetApplicationServiceAdapter<FulltextService>.Instance.FulltextSubmitIndexTasks (lltTasks);
				}
				return 0;
			}

			public class CommandLineArguments
			{
				[Argument (ArgumentType.AtMostOnce, LongName = "filename", ShortName = "f")]
				public string FileName;

				[Argument (ArgumentType.AtMostOnce, LongName = "directory", ShortName = "d")]
				public string DirectoryName;

				[Argument (ArgumentType.AtMostOnce, LongName = "includeSubfolders", ShortName = "s")]
				public bool IncludeSubFolders;

				/// <summary>
				/// Used when /vaultname is not given; the file content is written to this vault.
				/// </summary>
				[Argument (ArgumentType.AtMostOnce, LongName = "vaultname", ShortName = "v")]
				public string VaultName = "System.Database";

				/// <summary>
				/// Passed to GetFolder as the parent of every created file when /folderid is not
				/// given.
				/// </summary>
				[Argument (ArgumentType.AtMostOnce, LongName = "folderid", ShortName = "fid")]
				public string FolderId = "0";

				[Argument (ArgumentType.AtMostOnce, LongName = "iterations", ShortName = "i")]
				public int Iterations = 1;
			}
		}

        [Command("relationAuth", Description = "Creates documents and queue items.")]
        public class TestRelationAuthorization : FulltextCommandBase<TestRelationAuthorization.CommandLineArguments>
        {
            public TestRelationAuthorization(string[] args)
                : base(args)
            {
            }

            /// <summary>
            /// Unlike checkin, everything here runs in one transaction, including the service
            /// submit: the file, the schema objects, the user and the grant.
            /// </summary>
            public override int DoExecute()
            {
                IFile lFile = null;
                var lFileInfo = new FileInfo(Arguments.FileName);
                using (IceNetApplication.AccessRepository())
                {
                    var lRepository = IceNetApplication.Repository;
                    var lbaseFolder = lRepository.GetFolder(Arguments.FolderId);
                    var lltTasks = new List<FulltextIndexTask>();

                    System.Console.WriteLine("Checking in file " + lFileInfo.FullName);
                    lFile = null;
                    IceNetApplication.Repository.ExecuteTransaction(new Transactional(() =>
                    {
                        #region actual test
                        lFile = lRepository.GetObjTypeByName("Core.File").Create<IFile>(lbaseFolder, lFileInfo.Name, "");
                        lFile.WriteContent(true, "", Arguments.VaultName, lFileInfo.Name, System.IO.File.ReadAllBytes(lFileInfo.FullName));
                        lltTasks.Add(new FulltextIndexTask(FulltextIndexTaskType.Update, FulltextIndexItemType.File, lFile.Id, -1) { AdditionalText = lFile.Name });


                        // Builds a package with two object types and a relation type that allows
                        // zero to many on both ends, leading From ObjType1 To ObjType2.
                        var lPackage = lRepository.CreatePackage("FullTextTest", "FullText Test", string.Empty, "1.0.0.0");
                        var lObjTypeFrom = lRepository.CreateObjType("ObjType1", "Object Type 1", string.Empty, false, lPackage);
                        var lObjTypeTo = lRepository.CreateObjType("ObjType2", "Object Type 2", string.Empty, false, lPackage);
                        var lRelType = lRepository.CreateRelType("Relation1", "Relation 1", string.Empty, string.Empty, string.Empty, Cardinality.C0_n, Cardinality.C0_n, false, false, lPackage);
                        lRelType.AddObjType(lObjTypeFrom, Direction.From);
                        lRelType.AddObjType(lObjTypeTo, Direction.To);

                        // Read access is granted to testuser on TestFolder only, not on the base
                        // folder.
                        var lTestFolder = lbaseFolder.CreateChild("TestFolder", string.Empty); //folder authorized for user testuser
                        var lUser = lRepository.CreateUser ("testuser", string.Empty, string.Empty, string.Empty);
                        lRepository.AddAuthorization(lTestFolder, lUser.Name, AuthorizationLevel.Read);

                        // The From object lies under the granted folder, and the To object lies
                        // under the base folder. So the user can only reach lObjTo by way of the
                        // relation.
                        var lObjFrom = lObjTypeFrom.Create<IObject>(lTestFolder, "testobjectFrom", string.Empty); //object is child of lTestFolder
                        var lObjTo = lObjTypeTo.CreateObject(lbaseFolder, "testObjectTo", string.Empty); //this object is a child of the base folder
                        lRelType.CreateRelationship(lObjFrom, lObjTo, string.Empty);

                        // The task indexes lObjTo. Its single authorization step names Relation1
                        // in reverse, which leads back from lObjTo toward lObjFrom. The Folder
                        // target takes the rights from that object's folder.
                        var lIndexTask = new FulltextIndexTask(FulltextIndexTaskType.Update, FulltextIndexItemType.Object, lObjTo.Id, -1);
                        var lAuthorizationStep = new FulltextAuthorizationStep(lRelType.Name, RelDirection.Reverse);
                        lIndexTask.AuthorizationPath.Add(lAuthorizationStep);
                        lIndexTask.AuthorizationTarget = FulltextAuthorizationTarget.Folder;
                        lltTasks.Add(lIndexTask);
                        #endregion
                        // The submit runs inside the transaction lambda, before ExecuteTransaction
                        // has returned.
                        IceNetApplicationServiceAdapter<FulltextService>.Instance.FulltextSubmitIndexTasks(lltTasks);
                    }));
                }
                return 0;
            }

            /// <summary>
            /// Gathers only the files of the direct subdirectories of directoryName. It skips files
            /// in directoryName itself and anything nested deeper.
            /// </summary>
            private IEnumerable<FileInfo> GetFilesInSubfoldersRec(string directoryName)
            {
                List<FileInfo> llFiles = new List<FileInfo>();
                var lbaseDir = new DirectoryInfo(directoryName);
                var lDirectoryList = lbaseDir.GetDirectories();
                foreach (var lSubDir in lDirectoryList)
                {
                    llFiles.AddRange(lSubDir.GetFiles());
                }
                return llFiles;
            }
            public class CommandLineArguments
            {
                /// <summary>
                /// Required here, since this command reads only one file and has no directory
                /// option.
                /// </summary>
                [Argument(ArgumentType.Required, LongName = "filename", ShortName = "f")]
                public string FileName;

                [Argument(ArgumentType.AtMostOnce, LongName = "vaultname", ShortName = "v")]
                public string VaultName = "System.Database";

                [Argument(ArgumentType.AtMostOnce, LongName = "folderid", ShortName = "fid")]
                public string FolderId = "0";
            }
        }
    }
}
