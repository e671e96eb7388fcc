/*
 * Gets the fulltext service implementation on first use by raising RequestServiceImpl, and counts
 * nested client scopes so the implementation's BeginAccess object is opened only by the first
 * scope and disposed when the count falls back to zero. MakeInstance throws ApplicationException
 * if no handler is registered or if the handler leaves Service unset. BeginScope and EndScope
 * share the counter and the access object under s_scopeLock, and AccessService begins a scope
 * before returning a FulltextServiceScope.
 */
namespace RaltaDor.IceNet.Domain.Fulltext.Service.Interface {
    public static class FulltextService {
        
        internal static IFulltextServiceImpl s_pInstance = null;
        
        internal static int s_accessCounter = 0;
        
        internal static System.IDisposable s_pCurrentClientScope = null;
        
        static readonly object s_scopeLock = new object();
        
        public static FulltextServiceScope AccessService() {
            BeginScope();
            return new FulltextServiceScope();
        }
        
        public static IFulltextService Instance {
            get {
                if ((s_pInstance == null))
                    MakeInstance();
                return s_pInstance;
            }
        }
        
        public static void Reset() {
            // Clearing makes the next Instance read raise RequestServiceImpl again; an access
            // object that is already open is left as it is.
            s_pInstance = null;
        }
        
        internal static void BeginScope() {
            lock (s_scopeLock) {
            // For example, at count 0 BeginAccess runs and the count becomes 1, while a second
            // call only raises the count to 2.
            if ((s_accessCounter == 0))
                s_pCurrentClientScope = ((IFulltextServiceImpl)(Instance)).BeginAccess();
            s_accessCounter = (s_accessCounter + 1);
            }
        }
        
        internal static void EndScope() {
            lock (s_scopeLock) {
            s_accessCounter = (s_accessCounter - 1);
            // The access object is disposed and cleared only at zero, so the next BeginScope opens
            // a new one.
            if (((s_accessCounter == 0) 
                        && (s_pCurrentClientScope != null))) {
                s_pCurrentClientScope.Dispose();
                s_pCurrentClientScope = null;
            }
            }
        }
        
        public static event System.EventHandler<RequestServiceImplEventArgs> RequestServiceImpl;
        
        public static void ClearRequestServiceImplEvent() {
            if ((RequestServiceImpl != null)) {
                // Each handler is removed in turn, which leaves the event null.
                foreach (System.Delegate d in RequestServiceImpl.GetInvocationList()) {
                    RequestServiceImpl = ((System.EventHandler<RequestServiceImplEventArgs>)(System.Delegate.Remove(RequestServiceImpl, d)));
                }
            }
        }
        
        private static void MakeInstance() {
            if ((RequestServiceImpl == null))
                throw new System.ApplicationException("Service client infrastructure error: No event handler is registered for FulltextService.RequestServiceImpl.");
            RequestServiceImplEventArgs args = new RequestServiceImplEventArgs();
            RequestServiceImpl(typeof(IFulltextService), args);
            if ((args.Service == null))
                throw new System.ApplicationException("Service client infrastructure error: The event handler for FulltextService.RequestServiceImpl did not set the RequestServiceImplEventArgs.Service property.");
            s_pInstance = args.Service;
        }
    }
}
