/*
 * Installs the audit trail model by loading the embedded icemodel XML resource from the assembly
 * that contains AuditTrailConstants. Its Model element is passed to a model updater for the
 * repository. Setup logs its progress. On failure it logs the message and stack trace, then
 * rethrows, so a caller running it in a transaction still sees the error.
 */
using System;
using System.Text;
using System.Xml;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;

namespace RaltaDor.IceNet.Domain.AuditTrail.Setup
{
	/// <summary>
	/// Class to setup and install the AuditTrail model.
	/// </summary>
	public class AuditTrailSetup : SetupBase
	{
		public AuditTrailSetup(IDatabaseRepository pRepository,
			StringBuilder sbMessages)
			: base(pRepository, sbMessages)
		{
		}

		/// <summary>
		/// Installs the AuditTrail model into the repository.
		/// </summary>
		public void Setup()
		{
			Log("Starting AuditTrail installation...");

			try
			{
                Log("Installing AuditTrail model...");
				InstallModel(); 
            }
			catch (Exception e)
			{
				Log(e.Message);
				Log("------------");
				Log(e.StackTrace);
				// The bare throw keeps the original exception and stack trace for the caller.
				throw;
			}

			Log("...done.");
		}

		private void InstallModel()
		{
			XmlDocument xmlDoc = ReflectionUtils.GetXmlResource(
				typeof(AuditTrailConstants).Assembly, 
                "RaltaDor.IceNet.Domain.AuditTrail.ModelXml.IceNet.AuditTrail.icemodel");

			XmlFactory.CreateModelUpdater(Repository).UpdateModel(
				xmlDoc.DocumentElement["Model"]);
		}
	}
}
