/*
 * Plain holder for one result row: revision id, name and type.
 */
using System;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
	public class TopLevelAssembliesOfFolderQueryResult
	{
		public String RevisionId;
		public String RevisionName;
		public String RevisionType;
	}
}
