/*
 * Holds one row of a component file query: the master's id, name and type, plus a revision's name
 * and its file version, name, size and hash.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Cad;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
	public class ComponentFilesQueryResult
	{
		public string MasterId;
		public string MasterName;
		public string MasterType;
		public string RevisionName;
		public long RevisionFileVersion;
		public string RevisionFileName;
		public long RevisionFileSize;
		public string RevisionFileHash;
	}
}
