using System;
using System.Web.Services;

namespace RaltaDor.IceNet.Domain.BatchHub.Service.Interface
{
	/// <summary>
	/// Service event argument class for BatchHubService.RequestServiceImpl.
	/// </summary>
	public class RequestServiceImplEventArgs : EventArgs
	{
		/// <summary>
		/// The service implementation.
		/// </summary>
		public IBatchHubServiceImpl Service;
	}

	/// <summary>
	/// Service locator helper class for BatchHubService.
	///  
	/// NOTE: Do not instantiate the service proxy directly 
	///  or reference the GetInstance() method of the 
	///  service to gain access to the service implementation.
	/// Usage:
	///   To access the service within the scope of a proxy call:
	///     BatchHubService.Instance.[service method here]
	///   To access the service within the scope of an extended access operation:
	///     using (BatchHubService.AccessService())
	///     {
	///       [access service within scope]
	///     }
	/// </summary>
	public static class BatchHubService
	{
		/// <summary>
		/// Cached implementation; filled lazily by Instance and cleared by Reset. Not synchronized,
		/// so concurrent first access can raise the event more than once.
		/// </summary>
		internal static IBatchHubServiceImpl s_pInstance;
		/// <summary>
		/// Depth of nested AccessService scopes; only the transition from zero begins access and
		/// the return to zero ends it. Updated under s_scopeLock, as requests run on several threads.
		/// </summary>
		internal static int s_accessCounter;
		internal static IDisposable s_pCurrentClientScope;
		static readonly object s_scopeLock = new object();

		/// <summary>
		/// Begins an extended access operation.  Access to the service is guaranteed to be
		///  consistent for the duration of the using block.
		/// </summary>
		/// <returns>An object instance that must be disposed to end the extended access operation.</returns>
		public static BatchHubServiceScope AccessService()
		{
			// The counter is bumped before the scope object exists, so every returned scope must
			// be disposed exactly once or the outer access is never released.
			BatchHubService.BeginScope();
			return new BatchHubServiceScope();
		}

		/// <summary>
		/// Retrieves an instance of the service.
		/// </summary>
		public static IBatchHubService Instance
		{
			get
			{
				if (BatchHubService.s_pInstance == null)
				{
					// Raises RequestServiceImpl; throws ApplicationException if no handler is
					// registered or the handler leaves Service null.
					MakeInstance();
				}
				return (IBatchHubService)BatchHubService.s_pInstance;
			}
		}

		/// <summary>
		/// Resets all resources held by the service and releases the service instance.
		/// </summary>
		public static void Reset()
		{
			// Only drops the cached instance; an open client scope and the access counter are left
			// as they are.
			BatchHubService.s_pInstance = null;
		}

		internal static void BeginScope()
		{
			lock (BatchHubService.s_scopeLock)
			{
			if (BatchHubService.s_accessCounter == 0)
			{
				// Only the outermost scope opens access; nested scopes reuse it. Calling Instance
				// here may create the implementation on demand.
				BatchHubService.s_pCurrentClientScope = ((IBatchHubServiceImpl)BatchHubService.Instance).BeginAccess();
			}
			BatchHubService.s_accessCounter++;
			}
		}

		internal static void EndScope()
		{
			// Disposing more scopes than were begun drives the counter below zero, and access is
			// then never closed again.
			lock (BatchHubService.s_scopeLock)
			{
			BatchHubService.s_accessCounter--;
			if (BatchHubService.s_accessCounter == 0
				&& BatchHubService.s_pCurrentClientScope != null)
			{
				BatchHubService.s_pCurrentClientScope.Dispose();
				BatchHubService.s_pCurrentClientScope = null;
			}
			}
		}

		/// <summary>
		/// Provides a mechanism for client infrastructure services to inject
		///  the client implementation of the service.
		/// </summary>
		public static event EventHandler<RequestServiceImplEventArgs> RequestServiceImpl;

		/// <summary>
		/// Clears all event subscribers.
		/// </summary>
		public static void ClearRequestServiceImplEvent()
		{
			if (RequestServiceImpl != null)
			{
				// Removes each subscriber by its own delegate, since a static field-like event
				// cannot be set to null from outside.
				foreach (Delegate pHandler in RequestServiceImpl.GetInvocationList())
				{
					RequestServiceImpl -= (EventHandler<RequestServiceImplEventArgs>)pHandler;
				}
			}
		}

		private static void MakeInstance()
		{
			if (RequestServiceImpl == null)
			{
				throw new ApplicationException(
					"Service client infrastructure error: " +
					"No event handler is registered for BatchHubService.RequestServiceImpl.");
			}

			RequestServiceImplEventArgs eventArgs = new RequestServiceImplEventArgs();
			// Every subscriber runs against the same args; the last one to set Service wins.
			RequestServiceImpl(typeof(IBatchHubService), eventArgs);

			if (eventArgs.Service == null)
			{
				throw new ApplicationException(
					"Service client infrastructure error: " +
					"The event handler for BatchHubService.RequestServiceImpl did not set the RequestServiceImplEventArgs.Service property.");
			}

			s_pInstance = eventArgs.Service;
		}
	}

	/// <summary>
	/// Represents an extended access operation.
	/// </summary>
	public class BatchHubServiceScope : IDisposable
	{
		internal BatchHubServiceScope()
		{
		}

		/// <summary>
		/// Disposes this object instance, and ends the extended access operation it represents.
		/// </summary>
		public void Dispose()
		{
			BatchHubService.EndScope();
		}
	}
}
