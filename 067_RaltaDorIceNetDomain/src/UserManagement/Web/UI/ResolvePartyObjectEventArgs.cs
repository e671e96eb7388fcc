using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using System;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
	/// <summary>
	/// Event raised when ResolvePartyObject is used and a party cannot be resolved.
	/// </summary>
	public class ResolvePartyObjectEventArgs : EventArgs
	{
        /// <summary>
        /// Set only through the internal constructor; no setter is exposed.
        /// </summary>
        private IParty m_Party;

        /// <summary>
        /// Since the resolving can reduce the namespaces for party names, we need a property to
        /// put back a party with the full name here.
        /// </summary>
        public IObject PartyObject;

        /// <summary>
        /// For internal use only; cannot be set by user code. 
        /// </summary>
        /// <param name="party"></param>
        internal ResolvePartyObjectEventArgs(IParty party)
        {
            this.m_Party = party;
        }

        /// <summary>
        /// The party that was read from the webconfig.
        /// </summary>
        public IParty Party
        {
            get { return m_Party; }
        }
    }
}
