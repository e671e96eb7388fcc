using System;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Domain.Platform.Setup;

namespace RaltaDor.IceNet.Domain.Platform.Setup {

	/// <summary>
	/// Class that is used to set up the platform in the DB
	/// </summary>
	public class InstallAction {
		#region Public Methods

		/// <summary>
		/// Set up the platform in the DB within a transaction
		/// </summary>
		public bool Install(IDatabaseRepository pRepository, StringBuilder sbMessages) {

			try {
				// All module and platform setup steps run inside one transaction, so a failure in
				// any step leaves none of them applied.
				pRepository.ExecuteTransaction(delegate {
					PlatformSetup lSetup = new PlatformSetup(pRepository, sbMessages);
					lSetup.Setup();
				});
				
			} catch (System.Exception) {
				// Any exception, including one from the transaction itself, is turned into false.
				// Details are left in sbMessages where the setup logged them, and the exception
				// itself is discarded.
				return false;
			}

			return true;
		}
		#endregion
	}
}
