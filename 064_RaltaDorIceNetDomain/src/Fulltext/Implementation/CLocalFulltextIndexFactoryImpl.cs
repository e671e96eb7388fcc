using RaltaDor.IceNet.Sdk.Utils;
using System.Collections.Generic;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.Fulltext.Implementation
{
	public class CLocalFulltextIndexFactoryImpl : Interface.IFulltextIndexFactory
	{
		/// <summary>
		/// Each call returns a new index rooted at the configured base path, resolved against the
		/// application directory.
		/// </summary>
		public Interface.IFulltextIndex CreateFulltextIndex(IDictionary<string, string> dcParameters)
		{
			// convert base path from app settings into a full directory path
			string basePath = PathUtils.GetAbsolutePathRelativeToApplication(FulltextServiceConfig.Settings.IndexBasePath);

			return new CLocalFulltextIndexImpl(basePath);
		}
	}
}
