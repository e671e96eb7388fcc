/*
 * Declares seven empty factory subclasses, one for each development business object. Each subclass
 * inherits all of its behaviour from the base factory it extends. It adds only an ObjectImpl
 * attribute that pairs an object type name string with the business object interface the factory
 * serves. A new business object needs its own subclass and attribute here.
 */
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Development.BusinessObjects;
using RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation;

namespace RaltaDor.IceNet.Client.Studio.WebProxy;

/// <summary>
/// The static outer class only groups the nested factories and holds no state.
/// </summary>
public static class DevelopmentBOFactories
{
    #region CChartImplFactory_Studio CLASS

    /// <summary>
    /// The ObjTypeName string and the Interface type sit side by side in each attribute, so
    /// changing one without the other breaks the pairing for that factory.
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.Development.Chart",
        Interface = typeof(IChart))]
    public class CChartImplFactory_Studio : CChartImplFactory
    {
    }

    #endregion

    #region CModelChartImplFactory_Studio CLASS

    [ObjectImpl(ObjTypeName = "IceNet.Development.ModelChart",
        Interface = typeof(IModelChart))]
    public class CModelChartImplFactory_Studio : CModelChartImplFactory
    {
    }

    #endregion

    #region CDataChartImplFactory_Studio CLASS

    [ObjectImpl(ObjTypeName = "IceNet.Development.DataChart",
        Interface = typeof(IDataChart))]
    public class CDataChartImplFactory_Studio : CDataChartImplFactory
    {
    }

    #endregion

    #region CPackageChartImplFactory_Studio CLASS

    [ObjectImpl(ObjTypeName = "IceNet.Development.PackageChart",
        Interface = typeof(IPackageChart))]
    public class CPackageChartImplFactory_Studio : CPackageChartImplFactory
    {
    }

    #endregion

    #region COrganizationChartImplFactory_Studio CLASS

    [ObjectImpl(ObjTypeName = "IceNet.Development.OrganizationChart",
        Interface = typeof(IOrganizationChart))]
    public class COrganizationChartImplFactory_Studio : COrganizationChartImplFactory
    {
    }

    #endregion

	#region CDocumentationImplFactory_Studio CLASS

    [ObjectImpl(ObjTypeName = "IceNet.Development.Documentation",
        Interface = typeof(IDocumentation))]
	public class CDocumentationImplFactory_Studio : CDocumentationImplFactory
	{
	}

	#endregion

	#region CModelingPackageImplFactory_Studio CLASS

    /// <summary>
    /// The type name ends in Package while the interface is IModelingPackage. The pairing is fixed
    /// by this attribute, not by matching names.
    /// </summary>
    [ObjectImpl(ObjTypeName = "IceNet.Development.Package",
        Interface = typeof(IModelingPackage))]
	public class CModelingPackageImplFactory_Studio : CModelingPackageImplFactory
	{
	}

	#endregion
}
