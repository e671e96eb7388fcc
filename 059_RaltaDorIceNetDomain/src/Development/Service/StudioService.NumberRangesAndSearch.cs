using System;
using System.ComponentModel;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.Service
{
	/// <summary>
	/// Provides IceNet Studio-specific methods.
	/// </summary>
	public partial class StudioService : IceNetService
    {
		/// <summary>
		/// Retrieves file content records by UUID prefix. If the VaultName parameter is left blank, file content records from all vaults are retrieved. 
		/// Make sure that the FileContentUuidPrefix is sufficiently selective to prevent huge result sets.
		/// </summary>
		[ServiceMethod]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves file content records by UUID prefix. If the VaultName parameter is left blank, file content records from all vaults are retrieved. Make sure that the FileContentUuidPrefix is sufficiently selective to prevent huge result sets.")]
		public void VaultGetFileContentInventory(
			[ServiceParameter("VaultName")] string vaultName,
			[ServiceParameter("FileContentUuidPrefix")] string prefix,
			[ServiceParameter("FileContentInventory")] out List<FileContentInfo> ltFileContentList
			)
		{
			// Check authorization
			CheckAuthorization("System.All", AuthorizationLevel.Read);

			// Extract file content records
			FileContentFilter filter =
				(string.IsNullOrEmpty(vaultName) ? FileContentFilter.None : FileContentFilter.Vault)
				| FileContentFilter.UuidStartsWith;
			// Both dates are MinValueUtc, so neither one limits the result, and a maximum of 0 is
			// passed. Only the vault name and the UUID prefix narrow the list; an empty prefix can
			// return every record.
			FileContent[] aFileContent = Repository.GetFileContentList(filter, vaultName, DateTimeUtils.MinValueUtc, DateTimeUtils.MinValueUtc, prefix, null, 0);

			// Convert the result to be serializable
			ltFileContentList = CollectionUtils.Convert(aFileContent, new List<FileContentInfo>(aFileContent.Length), (t0) => StudioServiceConvert.FileContentDb2Ws(t0));
		}
		
		/// <summary>
		/// Retrieves file content records page by page. Use the FileContentUuidGreaterThan and MaxResults parameters to iterate through the result pages.
		/// If the VaultName parameter is left blank, file content records from all vaults are retrieved.
		/// </summary>
		[ServiceMethod]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves file content records page by page. Use the FileContentUuidGreaterThan and MaxResults parameters to iterate through the result pages. If the VaultName parameter is left blank, file content records from all vaults are retrieved.")]
		public void VaultGetFileContentInventory2(
			[ServiceParameter("VaultName")] string vaultName,
			[ServiceParameter("FileContentUuidGreaterThan")] string uuidGreaterThan,
			[ServiceParameter("UnreferencedOnly")] bool unreferencedOnly,
			[ServiceParameter("MaxResults")] int maxResults,
			[ServiceParameter("FileContentInventory")] out List<FileContentInfo> ltFileContentList
			)
		{
			// Check authorization
			CheckAuthorization("System.All", AuthorizationLevel.Read);

			// Extract file content records
			FileContentFilter filter =
				(string.IsNullOrEmpty(vaultName) ? FileContentFilter.None : FileContentFilter.Vault)
				| FileContentFilter.UuidGreaterThan
				| (unreferencedOnly ? FileContentFilter.NotReferenced : FileContentFilter.None);
			// Paging is keyset based: the next call passes the last UUID of this page as
			// uuidGreaterThan. An empty vaultName selects NoVaultNameFilter, so every vault is
			// searched.
			FileContent[] aFileContent = Repository.GetFileContentList(filter, vaultName, DateTimeUtils.MinValueUtc, DateTimeUtils.MinValueUtc, uuidGreaterThan, null, maxResults);

			// Convert the result to be serializable
			ltFileContentList = CollectionUtils.Convert(aFileContent, new List<FileContentInfo>(aFileContent.Length), (t0) => StudioServiceConvert.FileContentDb2Ws(t0));
		}

		/// <summary>
		/// Retrieves all number ranges.
		/// </summary>
		[ServiceMethod]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves all number ranges.")]
		public void NumberRangeGetList(
			[ServiceParameter("NumberRangeList")] out NumberRangeInfo[] aVaults
			)
		{
			// This method and NumberRangeGetInfo call no CheckAuthorization, unlike the methods
			// that change or reserve numbers.
			INumberRange[] aNumberRanges = ((IRepository)Repository).GetNumberRanges();
			aVaults = new NumberRangeInfo[aNumberRanges.Length];
			for (int i = 0; i < aNumberRanges.Length; i++)
			{
				// Every entry is reset first, so the fields not copied below keep their default
				// values.
				aVaults[i] = default(NumberRangeInfo);
				aVaults[i].Id = aNumberRanges[i].Id;
				aVaults[i].Name = aNumberRanges[i].Name;
				aVaults[i].Description = aNumberRanges[i].Description;
				aVaults[i].DisplayName = aNumberRanges[i].DisplayName;
				aVaults[i].MinValue = aNumberRanges[i].MinValue;
				aVaults[i].MaxValue = aNumberRanges[i].MaxValue;
			}
		}

		/// <summary>
		/// Creates a number range.
		/// </summary>
		[ServiceMethod]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Creates a number range and returns its ID.")]
		public void NumberRangeCreate(
			[ServiceParameter("Name")] string name,
			[ServiceParameter("DisplayName")] string displayName,
			[ServiceParameter("Description")] string descr,
			[ServiceParameter("MinValue")] long minValue,
			[ServiceParameter("MaxValue")] long maxValue,
			[ServiceParameter("Id")] out string id
			)
		{
			CheckAuthorization("System.All", AuthorizationLevel.Write);

			// Declared outside the delegate so the created range can be read once the transaction
			// has finished.
			INumberRange nr = null;
			Repository.ExecuteTransaction(new Transactional(() =>
			{
				nr = ((IRepository)Repository).CreateNumberRange(name, displayName, descr, minValue, maxValue);
			}));
			// nr is assigned inside the transaction delegate, so it is read only after
			// ExecuteTransaction returns; if the delegate never runs or CreateNumberRange throws,
			// nr stays null here.
			id = nr.Id;
		}

		/// <summary>
		/// Deletes a specific number range.
		/// </summary>
		[ServiceMethod]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Deletes a specific number range.")]
		public void NumberRangeDelete(
			[ServiceParameter("Id")] string id
			)
		{
			CheckAuthorization("System.All", AuthorizationLevel.Write);

			// The range is looked up on the service repository before the transaction starts, and
			// the transaction then deletes that same object.
			var nr = ((IRepository)Repository).GetNumberRangeById(id);
			Repository.ExecuteTransaction(
				new Transactional(() =>
				{
					nr.Destroy();
				}));
		}

		/// <summary>
		/// Resets a number range.
		/// </summary>
		[ServiceMethod]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Resets a number range.")]
		public void NumberRangeReset(
			[ServiceParameter("Id")] string id
			)
		{
			CheckAuthorization("System.All", AuthorizationLevel.Write);

			// As with delete, the lookup happens outside the transaction and only the reset runs
			// inside it.
			var nr = ((IRepository)Repository).GetNumberRangeById(id);
			Repository.ExecuteTransaction(
				new Transactional(() =>
				{
					nr.Reset();
				}));
		}

		/// <summary>
		/// Updates the data of a number range.
		/// </summary>
		[ServiceMethod]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Updates the data of a number range.")]
		public void NumberRangeUpdate(
			[ServiceParameter("NumberRangeInfo")] NumberRangeInfo sNumberRangeInfo
			)
		{
			CheckAuthorization("System.All", AuthorizationLevel.Write);

			// Only Id is used to find the range; Name, DisplayName, Description, MinValue and
			// MaxValue are all written, so a caller must send every field, not just the changed
			// ones.
			var nr = ((IRepository)Repository).GetNumberRangeById(sNumberRangeInfo.Id);
			Repository.ExecuteTransaction(
				new Transactional(() =>
				{
					nr.Name = sNumberRangeInfo.Name;
					nr.DisplayName = sNumberRangeInfo.DisplayName;
					nr.Description = sNumberRangeInfo.Description;
					nr.MinValue = sNumberRangeInfo.MinValue;
					nr.MaxValue = sNumberRangeInfo.MaxValue;
				}));
		}

		/// <summary>
		/// Retrieves the data of the number range.
		/// </summary>
		[ServiceMethod]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves the data of the number range.")]
		public void NumberRangeGetInfo(
			[ServiceParameter("Id")] string id,
			[ServiceParameter("NumberRangeInfo")] out NumberRangeInfo sNumberRangeInfo
			)
		{
			// Reset at the start because an out parameter must be assigned before the method
			// returns.
			sNumberRangeInfo = default(NumberRangeInfo);
			var nr = ((IRepository)Repository).GetNumberRangeById(id);
			sNumberRangeInfo.Id = nr.Id;
			sNumberRangeInfo.Name = nr.Name;
			sNumberRangeInfo.DisplayName = nr.DisplayName;
			sNumberRangeInfo.Description = nr.Description;
			sNumberRangeInfo.MinValue = nr.MinValue;
			sNumberRangeInfo.MaxValue = nr.MaxValue;
		}

		/// <summary>
		/// Retrieves preview values for a list of number ranges. The order of the PreviewValues result corresponds to the order of Ids.
		/// </summary>
		[ServiceMethod]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves preview values for a list of number ranges. The order of the PreviewValues result corresponds to the order of Ids.")]
		public void NumberRangeGetNextValuePreviews(
			[ServiceParameter("Ids")] string[] aIds,
			[ServiceParameter("PreviewValues")] out long[] aPreviewValues
			)
		{
			// The null check comes before the authorization check, so a null Ids array is rejected
			// even for callers without Modify access.
			ExceptionUtils.CheckParamNotNull("Ids", aIds);
			CheckAuthorization("System.All", AuthorizationLevel.Write);

			// An empty Ids array gives an empty result without a repository call.
			aPreviewValues = new long[aIds.Length];
			for (int i = 0; i < aIds.Length; i++)
			{
				var nr = ((IRepository)Repository).GetNumberRangeById(aIds[i]);
				// Previews are read one id at a time, so the result keeps the order of aIds; a
				// duplicate id yields the same preview twice, because a preview does not reserve
				// the number.
				aPreviewValues[i] = nr.NextValuePreview;
			}
		}

		/// <summary>
		/// Retrieves a block of subsequent numbers from a number range. Set the BlockSize argument to 1 to retrieve a single number.
		/// </summary>
		[ServiceMethod]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Retrieves a block of subsequent numbers from a number range. Set the BlockSize argument to 1 to retrieve a single number.")]
		public void NumberRangeGetNextValueBlock(
			[ServiceParameter("Id")] string id,
			[ServiceParameter("BlockSize")] int blockSize,
			[ServiceParameter("Value")] out long value
			)
		{
			CheckAuthorization("System.All", AuthorizationLevel.Write);

			var nr = ((IRepository)Repository).GetNumberRangeById(id);
			// No transaction wraps this call and blockSize is passed through unchecked, so any
			// validation of zero, negative or oversized blocks is left to GetNextValueBlock. With
			// blockSize 1 a single number is returned.
			value = nr.GetNextValueBlock(blockSize);
		}

		/// <summary>
		/// Finds objects based on specific criteria.
		/// </summary>
		[ServiceMethod]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Finds objects based on specific criteria.")]
		public void SearchObjects([ServiceParameter("FolderId")] string folderId, [ServiceParameter("QueryInfo")] QueryInfo sQueryInfo, [ServiceParameter("MaxResults")] Int32 maxResults, [ServiceParameter("SearchResult")] out ObjectInfoEx[] aSearchResult)
		{
			int totalCount;
			// The same search as SearchObjectsEx starting at offset 0; false means no total count
			// is asked for, and totalCount is thrown away.
			SearchObjects(folderId, sQueryInfo, 0, maxResults, false, out aSearchResult, out totalCount);
		}

		/// <summary>
		/// Finds objects based on specific criteria.
		/// </summary>
		[ServiceMethod]
		[ServiceCategory("IceNet.API")]
		[ServiceCategory("IceNet.Studio")]
		[Description("Finds objects based on specific criteria.")]
		public void SearchObjectsEx([ServiceParameter("FolderId")] string folderId, [ServiceParameter("QueryInfo")] QueryInfo sQueryInfo, [ServiceParameter("Offset")] Int32 offset, [ServiceParameter("MaxResults")] Int32 maxResults, [ServiceParameter("SearchResult")] out ObjectInfoEx[] aSearchResult, [ServiceParameter("TotalCount")] out Int32 totalCount)
		{
			// Passing true asks SearchObjects to fill totalCount, so a client can page with
			// offset and maxResults.
			SearchObjects(folderId, sQueryInfo, offset, maxResults, true, out aSearchResult, out totalCount);
		}
	}
}
