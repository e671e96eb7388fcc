/*
 * Runs AuditTrailSetup inside a repository transaction and reports the outcome as a boolean. Any
 * exception, including the one Setup rethrows after logging, is swallowed and turned into false.
 */
using System;
using System.Text;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;

namespace RaltaDor.IceNet.Domain.AuditTrail.Setup
{
	/// <summary>
	/// Install action that sets up the AuditTrail model within a transaction.
	/// </summary>
	public class InstallAction
	{
		public bool Install(IDatabaseRepository pRepository, StringBuilder sbMessages)
		{
			try
			{
				pRepository.ExecuteTransaction(
					delegate {
						AuditTrailSetup setup = new AuditTrailSetup(pRepository, sbMessages);
						setup.Setup();
					}
					);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}
	}
}
