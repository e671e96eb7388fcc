// Class Name: CChart2ImplFactory
// Class Description: Implementation factory for object type Development.Chart version 2 in package 'RaltaDor.IceNet.Development'.
// Modification History
// Date			Description
// 01.01.2021	created
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
	// object type implementation factory:
	[ObjectImplAttribute(ObjTypeName = "IceNet.Development.Chart", Interface = typeof(IChart2))]
	public class CChart2ImplFactory : IObjectImplFactory
	{
		// Name: CChart2ImplFactory.CreateObject
		// Description: Create object instance.
		// Modification History
		// Date         Description
		// 01.01.2021	created
		public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
		{
			// Registered through ObjectImplAttribute for "IceNet.Development.Chart" with interface
			// IChart2. The repository and base implementation are handed to CChart2Impl unchanged,
			// and a new instance is returned on every call.
			return new CChart2Impl(pRepository, pBaseImpl);
		} // CreateObject
	}   // CChart2ImplFactory class
}   // namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
