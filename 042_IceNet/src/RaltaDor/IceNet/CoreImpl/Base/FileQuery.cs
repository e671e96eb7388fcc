using System;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;

namespace RaltaDor.IceNet.CoreImpl.Base
{
	/// <summary>
	/// Folder query of a repository.
	/// </summary>
	public class FolderQuery : IFolderQuery
	{
		public QueryItemList FilterLinks { get; } = new QueryItemList();
		public QueryItemList DataLinks { get; } = new QueryItemList();
	}

	/// <summary>
	/// File query of a repository: the files (Core.File and subtypes) directly in the folders that
	/// the folder query's filters name; several filters select the files found for all of them.
	/// Data links and result attributes name data that the file objects read on access.
	/// </summary>
	public class FileQuery : IFileQuery
	{
		private static readonly SchemaInfo sSchema = new SchemaInfo();
		private readonly IRepository mRepository;

		public FileQuery(IRepository pRepository, IFolderQuery pFolderQuery)
		{
			ExceptionHelper.CheckParameterNotNull("pRepository", pRepository);
			ExceptionHelper.CheckParameterNotNull("pFolderQuery", pFolderQuery);
			this.mRepository = pRepository;
			this.FolderQuery = pFolderQuery;
		}

		public IFolderQuery FolderQuery { get; }

		public QueryItemList ResultAttrDefIds { get; } = new QueryItemList();

		public IFile[] Execute()
		{
			foreach (QueryItem lItem in this.FolderQuery.DataLinks.Concat(this.ResultAttrDefIds))
			{
				if (lItem.Id != sSchema.ClassRelTypeIdFileVersionOfFolder && lItem.Id != sSchema.ClassRelTypeIdFileIsCheckedOutBy
					&& lItem.Id != sSchema.ClassAttrDefIdFileLength)
				{
					throw new NotSupportedException($"File query: unknown schema item [{lItem.Id}].");
				}
			}

			IFile[] lResult = null;
			foreach (QueryItem lFilter in this.FolderQuery.FilterLinks)
			{
				if (lFilter.Id != sSchema.ClassRelTypeIdFileVersionOfFolder)
				{
					throw new NotSupportedException($"File query: filter on [{lFilter.Id}] is not supported.");
				}
				IFile[] lFiles = this.mRepository.GetFolder(lFilter.Value).Get<IFile>("Core.File", true, MaxResults.Unlimited);
				lResult = lResult == null ? lFiles : lResult.Where(f => lFiles.Any(g => g.Id == f.Id)).ToArray();
			}

			if (lResult == null)
			{
				throw new InvalidOperationException("File query: the folder query has no folder filter.");
			}
			return lResult;
		}
	}
}
