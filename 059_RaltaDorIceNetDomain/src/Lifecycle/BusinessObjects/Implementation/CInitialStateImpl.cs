using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation; 
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation
{
	/// <summary>
	/// Custom named C# interface implementation, if available.
	/// </summary>
	public class CInitialStateImpl : CInitialStateImplBase, IInitialState
	{
		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		public CInitialStateImpl( IRepository pRepository, IObjectImpl pObject ) : base( pRepository, pObject )
		{
		}

	} // CInitialStateImpl

} // Lifecycle.BusinessObjects.Implementation
