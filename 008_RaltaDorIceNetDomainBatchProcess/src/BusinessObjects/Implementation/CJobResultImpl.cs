using System;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects.Implementation
{
	/// <summary>
	/// Default implementation for the IceNet.BatchProcessing.JobResult business object.
	/// </summary>
	/// <remarks>
	/// You can edit this class without losing your changes when the project file is rebuilt.
	/// </remarks>
	public class CJobResultImpl : CJobResultImplBase, IJobResult
	{
		/// <summary>
		/// Constructs a new business object implementation and associates it with the given business object.
		/// </summary>
		/// <param name="pRepository">
		/// Object repository into which to insert the new business object
		/// </param>
		/// <param name="pObject">
		/// Business object associated with this business object implementation. May be null.
		/// </param>
		public CJobResultImpl(IRepository pRepository, IObjectImpl pObject) : base (pRepository, pObject)
		{
		}

	}
}
