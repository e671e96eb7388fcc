/*
 * Reads the "fulltext" configuration section. The enabled flag is always required and read; only
 * when it is true are the authorization flag and the index settings loaded. Index settings come
 * from the required index element: its clientFactory attribute, an optional basePath attribute,
 * and any parameter children collected by name into Parameters.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using RaltaDor.IceNet;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.FullText
{
	[ConfigComponent( Section="fulltext", IsValidWithDefault=true )]
	public class FulltextConfig: IceNetXmlConfig<FulltextConfig>, IXmlConfigImpl
	{
		public bool IsEnabled;
		public bool AuthorizationRequired;
		public IndexConfig Index;

		public class IndexConfig
		{
			public String BasePath;
			public String ClientFactory;
			public Dictionary<String, String> Parameters = new Dictionary<String, String>();
		}
#region Config

		public override void Load( System.Xml.XmlElement xeConfig )
		{
			//базовое свойство
			IsEnabled = String.Equals( XmlUtils.GetRequiredAttribute( xeConfig, "enabled" ), "true", StringComparison.OrdinalIgnoreCase );

			// When disabled, Index stays null and AuthorizationRequired stays false.
			if( IsEnabled )
			{
				// Boolean.Parse accepts only "true" or "false" in any letter case; any other text
				// throws.
				AuthorizationRequired = Boolean.Parse( XmlUtils.GetOptionalAttribute( xeConfig, "authorizationRequired", "false" ) );

				Index = new IndexConfig();

				//чтение конфигурации расположения индекса
				XmlElement pIndexNode = XmlUtils.GetRequiredElement( xeConfig, "index" );

				// GetAttribute gives an empty string, not null, when clientFactory is absent.
				Index.ClientFactory = pIndexNode.GetAttribute( "clientFactory" );

				if( pIndexNode.HasAttribute( "basePath" ) )
				{
					Index.BasePath = XmlUtils.GetRequiredAttribute( pIndexNode, "basePath" );
					Index.Parameters[ "BasePath" ] = Index.BasePath;
				}

				// Теперь прочитаем все дополнительные параметры
				foreach( XmlElement pParameter in pIndexNode.SelectNodes( "parameter" ) )
				{
					String parameterName = XmlUtils.GetRequiredAttribute( pParameter, "name" );
					Index.Parameters[ parameterName ] = XmlUtils.GetRequiredAttribute( pParameter, "value" );

					// Parameters are read after the attribute, so a parameter named BasePath
					// overrides it: basePath="a" plus a BasePath parameter of "b" leaves BasePath
					// equal to "b"; with repeated names the last one wins.
					if( parameterName == "BasePath" )
					{
						Index.BasePath = Index.Parameters[ parameterName ];
					}

				}
			}
		}

#endregion  
	}
}
