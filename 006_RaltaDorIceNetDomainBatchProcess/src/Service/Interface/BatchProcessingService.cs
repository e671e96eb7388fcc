using System;
using System.Security.Principal;
using System.Threading;
using System.Web;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.Service.TicketBased;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Service.Interface
{
    /// <summary>
    /// Event arguments class for the RequestServiceImpl event of <see cref="BatchProcessingService"/>.
    /// </summary>
    public class RequestServiceImplEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the returned service implementation.
        /// </summary>
        public IBatchProcessingServiceImpl Service;
    };

    /// <summary>
    /// Provides access to the component service instance.
    /// </summary>
    public static class BatchProcessingService
    {
        #region members

        /// <summary>
        /// Shared across all threads; the counter and scope fields are updated under s_scopeLock.
        /// </summary>
        internal static IBatchProcessingServiceImpl s_pInstance = null;
        static readonly object s_scopeLock = new object();
        internal static Int32 s_accessCounter = 0;
        internal static IDisposable s_pCurrentClientScope = null;

        #endregion members

        #region operations

        /// <summary> 
        /// Starts a new client access scope. 
        /// </summary> 
        /// <remarks> 
        /// The <b>BatchProcessingServiceScope</b> block should be disposed after all 
        /// service client access has been performed. To safeguard against resource leaks, you should use the C# <c>using</c> block 
        /// for any <b>BatchProcessingServiceScope</b>. 
        /// </remarks> 
        /// <returns>A new <b>BatchProcessingServiceScope</b> initialized for client service access.</returns> 
        public static BatchProcessingServiceScope AccessService()
        {
            BeginScope();

            return new BatchProcessingServiceScope();
        }

        /// <summary> 
        /// Retrieves the <b>BatchProcessingServiceClient</b> instance. 
        /// </summary> 
        /// <remarks> 
        /// The instance is retrieved from a service implementation  
        /// specified by a registered event handler for the service  
        /// client <c>RequestServiceImpl</c> event.  
        ///  
        /// If no instance object could be retrieved for any reason,  
        /// an exception is thrown.  
        /// </remarks> 
        /// <exception cref="System.ApplicationException">If no instance could be retrieved.</exception> 
        /// <returns>The retrieved <b>BatchProcessingServiceClient</b> instance.</returns>
        public static IBatchProcessingService Instance
        {
            // The instance is created lazily on first access and cached until Reset clears it.
            get
            {
                if( s_pInstance == null )
                    MakeInstance();
                return s_pInstance;
            }
        }

        /// <summary> 
        /// Resets the <b>BatchProcessingService</b> instance. 
        /// </summary> 
        /// <remarks> 
        /// Call this method from inside services calls, if any object references are to be released to  
        /// enable disposal of such objects. Since the <b>BatchProcessingServiceClient</b> object may be  
        /// a singleton, it may reference any number of objects. Calling this method will change the instance,  
        /// depending on actual instance management that is in place. When called, new instances of objects  
        /// may be created by the IceNet component services. 
        /// </remarks>
        public static void Reset()
        {
            // The next Instance access raises RequestServiceImpl again; an open client scope is
            // left unchanged.
            s_pInstance = null;
        }

        #endregion operations

        #region members

        /// <summary>
        /// Throws ApplicationException when no handler is registered or when a handler leaves
        /// Service null. With several handlers, the instance the last one sets wins.
        /// </summary>
        static void MakeInstance()
        {
            if( s_RequestServiceImpl == null )
                throw( new ApplicationException( "Service client infrastructure error: No event handler is registered for BatchProcessingService.RequestServiceImpl." ) );
            // instantiate event arguments
            RequestServiceImplEventArgs e = new RequestServiceImplEventArgs();
            // invoke the event to let some handler provide an implementation
            s_RequestServiceImpl( typeof( IBatchProcessingService ), e );
            // make sure that the event handler has provided an instance object
            if( e.Service == null )
                throw new ApplicationException( "Service client infrastructure error: The event handler for BatchProcessingService.RequestServiceImpl did not set the RequestServiceImplEventArgs.Service property." );
            // get the instance
            s_pInstance = e.Service;
        }

        /// <summary>
        /// The handler is added and removed lock-free: combine, then CompareExchange, retrying if
        /// another thread changed the field in between.
        /// </summary>
        public static event EventHandler<RequestServiceImplEventArgs> RequestServiceImpl
        {
            add
            {
                EventHandler<RequestServiceImplEventArgs> wasHandler;
                EventHandler<RequestServiceImplEventArgs> isHandler = s_RequestServiceImpl;
                do
                {
                    wasHandler = isHandler;
                    EventHandler<RequestServiceImplEventArgs> newHandler = (EventHandler<RequestServiceImplEventArgs>)Delegate.Combine( wasHandler, value );
                    isHandler = System.Threading.Interlocked.CompareExchange<EventHandler<RequestServiceImplEventArgs>>( ref s_RequestServiceImpl, newHandler, wasHandler );
                }
                while (isHandler != wasHandler );
            }

            remove
            {
                EventHandler<RequestServiceImplEventArgs> wasHandler;
                EventHandler<RequestServiceImplEventArgs> isHandler = s_RequestServiceImpl;
                do
                {
                    wasHandler = isHandler;
                    EventHandler<RequestServiceImplEventArgs> newHandler = (EventHandler<RequestServiceImplEventArgs>)Delegate.Remove( wasHandler, value );
                    isHandler = System.Threading.Interlocked.CompareExchange<EventHandler<RequestServiceImplEventArgs>>( ref s_RequestServiceImpl, newHandler, wasHandler );
                }
                while( isHandler != wasHandler );
            }
        }

        /// <summary>
        /// Only the outermost scope calls BeginAccess; nested scopes only raise the counter, so for
        /// example three nested scopes share one access.
        /// </summary>
        internal static void BeginScope()
        {
            lock( s_scopeLock )
            {
                if( s_accessCounter == 0 )
                    s_pCurrentClientScope = ( (IBatchProcessingServiceImpl)Instance ).BeginAccess();

                s_accessCounter += 1;
            }
        }

        /// <summary>
        /// The shared scope is disposed only when the last nested scope ends; an extra EndScope
        /// drives the counter negative.
        /// </summary>
        internal static void EndScope()
        {
            lock( s_scopeLock )
            {
                s_accessCounter -= 1;

                if( s_accessCounter == 0 && s_pCurrentClientScope != null )
                {
                    s_pCurrentClientScope.Dispose();
                    s_pCurrentClientScope = null;
                }
            }
        }

        static EventHandler<RequestServiceImplEventArgs> s_RequestServiceImpl;

        #endregion members
    }

    /// <summary> 
    /// Implements the service client scope block for the <b>BatchProcessingService</b>. 
    /// </summary> 
    public class BatchProcessingServiceScope : IDisposable
    {
        #region operations

        /// <summary>
        /// Scopes are created only through AccessService, which has already called BeginScope, so
        /// each Dispose is balanced by one earlier Begin.
        /// </summary>
        internal BatchProcessingServiceScope() { }

        /// <summary>Disposes the service scope.</summary> 
        /// <remarks>Standard <c>IDisposable</c> method.</remarks> 
        public void Dispose()
        {
            // Calling Dispose twice decrements the counter twice.
            BatchProcessingService.EndScope();
        }

        #endregion operations
    }
}
