using System;

using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.Interface
{
	#region StudioServices
	/// <summary>
	/// This class provides the means for accessing services implementing the StudioService interface.
	/// This adds an additional scope to the services; it does not actually create instances of services;
	/// it returns an adder to a single instance that is shared by the Studio Framework, Studio itself,
	/// and all add-ons running in the same context.
	/// </summary>
	public class StudioServiceScope : IDisposable		// Not exposed in IStudioService because an interface would permit inadvertent access without using directive
	{
		internal StudioServiceScope()
		{
		}
		public void Dispose()
		{
			// Each Dispose lowers the shared counter. Disposing the same scope twice would close
			// the client scope while other holders are still open.
			StudioService.EndScope();
		}
	}

	public static class StudioService
	{
		internal static IStudioServiceImpl s_pInstance = null;
		internal static int s_accessCounter = 0;										// Not really useful, because the scope can still be terminated and created multiple times; this is mainly to opt out for code below the most outer scope; we don't track incoming clients.
		internal static IDisposable s_pCurrentClientScope = null;

		/// <summary>
		/// Use this method to obtains access to the Studio4 services. Don't forget to dispose the access object.
		/// </summary>
		/// <returns>An access instance that provides access to the Studio4 services.</returns>
		public static StudioServiceScope AccessService()
		{
			// The counter goes up before the scope object exists, so every returned scope must be
			// disposed exactly once to keep the count balanced.
			BeginScope();
			return new StudioServiceScope();
		}

		/// <summary>
		/// Obtain a reference to the StudioService singleton instance.
		/// Instead of instantiating the (internal) StudioServiceImpl class,
		/// add-ons, as well as the Studio Framework itself and Studio itself, must use this object.
		/// </summary>
		public static IStudioService Instance
		{
			get
			{
				// Created lazily on first use. With no registered handler this throws, and so does
				// the first AccessService call.
				if (s_pInstance == null)
				{
					MakeInstance();
				}

				return s_pInstance;
			}
		}

		/// <summary>
		/// It is sometimes necessary to reset the StudioService singleton instance,
		/// e.g. in the context of user account switches, or at the end of a session, and perhaps in some other places.
		/// </summary>
		/// <remarks>
		/// This call does not actually delete the StudioService instance,
		/// so static services that are referenced elsewhere will not be deleted,
		/// but a new services object instance is created for the next client.
		/// </remarks>
		/// <returns>Nothing.</returns>
		public static void Reset()
		{
			// Only drops the cached reference; the next Instance read asks the handlers again. An
			// open client scope is not ended by this call.
			s_pInstance = null;
		}

		internal static void BeginScope()
		{
			// Only the outermost scope opens client access; nested scopes just raise the count.
			if (s_accessCounter == 0)
				s_pCurrentClientScope = ((IStudioServiceImpl)Instance).BeginAccess();

			s_accessCounter++;
		}
		internal static void EndScope()
		{
			s_accessCounter--;
			// The client scope is disposed only when the count returns to zero. The null check
			// covers a count that drops to zero without a stored scope.
			if (s_accessCounter == 0 && s_pCurrentClientScope != null)
			{
				s_pCurrentClientScope.Dispose();
				s_pCurrentClientScope = null;
			}
		}

		/// <summary>
		/// This event is intended for a service client implementation to instantiate StudioServiceImpl object on demand.
		/// </summary>
		public static event EventHandler<RequestServiceImplEventArgs> RequestServiceImpl;

		/// <summary>
		/// This method clears all event handlers in preparation for registering client-specific implementations.
		/// </summary>
		public static void ClearRequestServiceImplEvent()
		{
			if (RequestServiceImpl != null)
			{
				// Removes each delegate one at a time, so the event ends up null and MakeInstance
				// throws until a new handler is added.
				foreach (var d in RequestServiceImpl.GetInvocationList())
					RequestServiceImpl -= (EventHandler<RequestServiceImplEventArgs>)d;
			}
		}

		private static void MakeInstance()
		{
			if (RequestServiceImpl == null)
				throw (new ApplicationException("Service client infrastructure error: No event handler is registered for StudioService.RequestServiceImpl."));

			var args = new RequestServiceImplEventArgs();
			// With several handlers, each one runs in turn on the same args, and the Service set
			// by the last one is kept.
			RequestServiceImpl(typeof(IStudioService), args);

			// A handler that runs but leaves Service unset causes an error here rather than a null
			// Instance later.
			if (args.Service == null)
				throw (new ApplicationException("Service client infrastructure error: The event handler for StudioService.RequestServiceImpl did not set the RequestServiceImplEventArgs.Service property."));

			s_pInstance = args.Service;
		}
	}
	#endregion
}
