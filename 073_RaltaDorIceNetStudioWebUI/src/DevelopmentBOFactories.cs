/*
 * Registers Studio-side factories for the seven Development business object types. Each nested
 * class inherits a domain factory unchanged and carries an ObjectImpl attribute that pairs a type
 * name string with the business object interface it implements. The classes add no members, so
 * they behave exactly like their base factories; only the attribute data sets them apart.
 */
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Studio.Web.UI
{
	public static class DevelopmentBOFactories
	{
		/// <summary>
		/// The ObjTypeName string and the Interface type must match the base factory's object kind;
		/// a mismatch would pair a type name with the wrong interface.
		/// </summary>
		[ObjectImpl(ObjTypeName = "IceNet.Development.Chart", Interface = typeof(RaltaDor.IceNet.Domain.Development.BusinessObjects.IChart))]
		public class CChartImplFactory_Studio : RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation.CChartImplFactory
		{
		}
		[ObjectImpl(ObjTypeName = "IceNet.Development.ModelChart", Interface = typeof(RaltaDor.IceNet.Domain.Development.BusinessObjects.IModelChart))]
		public class CModelChartImplFactory_Studio : RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation.CModelChartImplFactory
		{
		}
		[ObjectImpl(ObjTypeName = "IceNet.Development.DataChart", Interface = typeof(RaltaDor.IceNet.Domain.Development.BusinessObjects.IDataChart))]
		public class CDataChartImplFactory_Studio : RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation.CDataChartImplFactory
		{
		}
		[ObjectImpl(ObjTypeName = "IceNet.Development.PackageChart", Interface = typeof(RaltaDor.IceNet.Domain.Development.BusinessObjects.IPackageChart))]
		public class CPackageChartImplFactory_Studio : RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation.CPackageChartImplFactory
		{
		}
		[ObjectImpl(ObjTypeName = "IceNet.Development.OrganizationChart", Interface = typeof(RaltaDor.IceNet.Domain.Development.BusinessObjects.IOrganizationChart))]
		public class COrganizationChartImplFactory_Studio : RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation.COrganizationChartImplFactory
		{
		}
		[ObjectImpl(ObjTypeName = "IceNet.Development.Documentation", Interface = typeof(RaltaDor.IceNet.Domain.Development.BusinessObjects.IDocumentation))]
		public class CDocumentationImplFactory_Studio : RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation.CDocumentationImplFactory
		{
		}
		/// <summary>
		/// The type name here is "Package", while the interface is IModelingPackage.
		/// </summary>
		[ObjectImpl(ObjTypeName = "IceNet.Development.Package", Interface = typeof(RaltaDor.IceNet.Domain.Development.BusinessObjects.IModelingPackage))]
		public class CModelingPackageImplFactory_Studio : RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation.CModelingPackageImplFactory
		{
		}
	}
}
