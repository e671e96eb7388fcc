/*
 * Lists the fields a report parameter can draw on; validation handles Attribute separately from
 * the others.
 */
using System;

namespace RaltaDor.IceNet.Domain.Reporting
{
	public enum ReportParamFieldType
	{
		Id,
		Name,
		Description,
		TypeId,
		TypeName,
		TypeDisplayName,
		CreatedBy,
		CreatedOn,
		ChangedBy,
		ChangedOn,
		LockedBy,
		LockedOn,
		FolderId,
		FolderName,
		Attribute
	}
}
