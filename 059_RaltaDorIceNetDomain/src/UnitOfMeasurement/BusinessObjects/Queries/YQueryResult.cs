/*
 * Declares a plain result record with two string fields, an attribute definition name and an
 * application unit.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;


namespace RaltaDor.IceNet.Domain.UnitOfMeasurement.BusinessObjects.Queries
{
	#region Query Y
	public class YQueryResult
	{
		public string AttrDefName;
		public string ApplicationUnit;
	}
	#endregion
}
