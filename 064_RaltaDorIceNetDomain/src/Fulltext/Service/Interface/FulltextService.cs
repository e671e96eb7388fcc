/*
 * Defines event arguments that carry a fulltext service implementation, and a disposable scope
 * whose disposal ends the current FulltextService scope.
 */
using System;
namespace RaltaDor.IceNet.Domain.Fulltext.Service.Interface
{
    public class RequestServiceImplEventArgs : EventArgs {
        public IFulltextServiceImpl Service;
    }
    /// <summary>
    /// Gültigkeitsbereich der IceNet-Verbindungen.
    /// </summary>
    public class FulltextServiceScope : IDisposable
    {
        /// <summary>
        /// Internal, so only code in this assembly can create scopes.
        /// </summary>
        internal FulltextServiceScope()
        {
        }
        public void Dispose()
        {
            FulltextService.EndScope();
        }
    }
}
