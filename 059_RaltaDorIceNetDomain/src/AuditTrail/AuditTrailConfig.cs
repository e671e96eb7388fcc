/*
 * Holds the vault name for the audit trail, which defaults to "System.Database". Load replaces it
 * with the name attribute of a vault child element in the component config XML registered under
 * this config's section name.
 */
using System.Xml;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.AuditTrail
{
	/// <summary>
	/// Configuration definition for the audit trail.
	/// <seealso cref="IceNetConfig"/>
	/// </summary>
	[ConfigComponent(Section = "auditTrail", IsValidWithDefault = true)]
	public class AuditTrailConfig : RepositoryConfigBase<AuditTrailConfig>
	{
		public string VaultName;

		public AuditTrailConfig()
		{
			VaultName = "System.Database";
		}

		protected override void Load(IRepository pRepository)
		{
			#region Component configs
			IceNetConfig.ComponentConfigXml componentConfig;
			// If no component config is registered for the section, or it has no vault element,
			// the default from the constructor stays in effect, so the config still works without
			// any XML.
			if (IceNetConfig.Settings.ComponentConfigsXml.TryGetValue(
				SectionName, out componentConfig))
			{
				XmlElement vaultElement = (XmlElement)
					componentConfig.ConfigXml.SelectSingleNode("vault");
				if (vaultElement != null)
				{
					VaultName = XmlUtils.GetRequiredAttribute(vaultElement, "name");
				}
			}
			#endregion
		}
	}
}
