using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Development.BusinessObjects;
using RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation;

namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  ///   Container class for factory classes for business objects belonging to
  ///   package 'Development'.
  /// </summary>
  public static class DevelopmentBOFactories
  {
    /// <summary>
    /// Factory for implementation objects of business object type 'IceNet.Development.Chart'.
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.Development.Chart", Interface = typeof(IChart))]
    public class CChartImplFactory_Studio : CChartImplFactory
    {
    }

    /// <summary>
    /// Factory for implementation objects of business object type 'IceNet.Development.ModelChart'.
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.Development.ModelChart", Interface = typeof(IModelChart))]
    public class CModelChartImplFactory_Studio : CModelChartImplFactory
    {
    }

    /// <summary>
    /// Factory for implementation objects of business object type 'IceNet.Development.DataChart'.
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.Development.DataChart", Interface = typeof(IDataChart))]
    public class CDataChartImplFactory_Studio : CDataChartImplFactory
    {
    }

    /// <summary>
    /// Factory for implementation objects of business object type 'IceNet.Development.PackageChart'.
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.Development.PackageChart", Interface = typeof(IPackageChart))]
    public class CPackageChartImplFactory_Studio : CPackageChartImplFactory
    {
    }

    /// <summary>
    /// Factory for implementation objects of business object type 'IceNet.Development.OrganizationChart'.
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.Development.OrganizationChart", Interface = typeof(IOrganizationChart))]
    public class COrganizationChartImplFactory_Studio : COrganizationChartImplFactory
    {
    }

    /// <summary>
    /// Factory for implementation objects of business object type 'IceNet.Development.Documentation'.
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.Development.Documentation", Interface = typeof(IDocumentation))]
    public class CDocumentationImplFactory_Studio : CDocumentationImplFactory
    {
    }

    /// <summary>
    /// Factory for implementation objects of business object type 'IceNet.Development.Package'.
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.Development.Package", Interface = typeof(IModelingPackage))]
    public class CModelingPackageImplFactory_Studio : CModelingPackageImplFactory
    {
    }
  }
}
