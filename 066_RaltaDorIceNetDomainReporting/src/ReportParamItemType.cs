/*
 * Says what kind of item an attribute parameter belongs to; Custom items skip attribute
 * validation.
 */
using System;

namespace RaltaDor.IceNet.Domain.Reporting
{
	public enum ReportParamItemType
	{
		Object,
		Relationship,
		Custom
	}
}
