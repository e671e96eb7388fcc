using System.Web;
using System.Web.SessionState;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Domain.Development.Web {
    /// <summary>
    /// Der von IceNet abgeleitete HttpApplication Singleton
    /// </summary>
    public class IceNetStudioHttpApplication : IceNetHttpApplication {

        #region methods

        /// <summary>
        /// Mit dieser Methode wird beim Anmelden das Repository erstellt, mit
        /// welchem der Benutzer in den nacheffolgenden Requests arbeitet.
        /// </summary>
        public override IDatabaseRepository CreateRepository(string userName) {
            // Returns the base repository unchanged. The repository created at login is the one
            // the user works with in all following requests.
            return base.CreateRepository(userName); 
        }

        #endregion
    }

}
