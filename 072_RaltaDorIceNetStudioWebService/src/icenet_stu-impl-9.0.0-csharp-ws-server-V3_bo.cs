/*
 * Declares empty subclasses of business object factories from the development and user management
 * domains, each marked with ObjectImpl, which names an object type and an interface. The
 * subclasses add no members, so all behaviour comes from their base factories and what they add is
 * the attribute. They are grouped in two static holder classes: DevelopmentBOFactories with seven
 * and UserManagementBOFactories with one.
 */
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Development.BusinessObjects;
using RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation;

namespace RaltaDor.IceNet.Studio.Web.Service {
    /// <remarks/>
    public static class DevelopmentBOFactories {
        
        /// <summary>
        /// Each ObjTypeName here begins with IceNet.Development, and each class name is its base
        /// name with _Studio appended.
        /// </summary>
        [ObjectImpl(ObjTypeName = "IceNet.Development.Chart", Interface = typeof(IChart))]
        public class CChartImplFactory_Studio : CChartImplFactory {
        }
        
        [ObjectImpl(ObjTypeName = "IceNet.Development.ModelChart", Interface = typeof(IModelChart))]
        public class CModelChartImplFactory_Studio : CModelChartImplFactory {
        }
        
        [ObjectImpl(ObjTypeName = "IceNet.Development.DataChart", Interface = typeof(IDataChart))]
        public class CDataChartImplFactory_Studio : CDataChartImplFactory {
        }
        
        [ObjectImpl(ObjTypeName = "IceNet.Development.PackageChart", Interface = typeof(IPackageChart))]
        public class CPackageChartImplFactory_Studio : CPackageChartImplFactory {
        }
        
        [ObjectImpl(ObjTypeName = "IceNet.Development.OrganizationChart", Interface = typeof(IOrganizationChart))]
        public class COrganizationChartImplFactory_Studio : COrganizationChartImplFactory {
        }
        
        [ObjectImpl(ObjTypeName = "IceNet.Development.Documentation", Interface = typeof(IDocumentation))]
        public class CDocumentationImplFactory_Studio : CDocumentationImplFactory {
        }
        
        /// <summary>
        /// Here the type name ends in Package, while the interface and the base factory are the
        /// modeling package ones.
        /// </summary>
        [ObjectImpl(ObjTypeName = "IceNet.Development.Package", Interface = typeof(IModelingPackage))]
        public class CModelingPackageImplFactory_Studio : CModelingPackageImplFactory {
        }
    }
    
    /// <remarks/>
    public static class UserManagementBOFactories {
        
        [ObjectImpl(ObjTypeName = "IceNet.UserManagement.User", Interface = typeof(IUser))]
        public class CUserImplFactory_Studio : CUserImplFactory {
        }
    }
}
