namespace RaltaDor.IceNet.Sdk.Application
{
    using RaltaDor.IceNet.Core.Database.Query;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Runtime;
    using RaltaDor.IceNet.Sdk.Implementation;
    using RaltaDor.IceNet.Sdk.Utils;
    using System.Collections.Generic;

    [ConfigComponent( Key = "Config.IceNet.Application", IsValidWithDefault = true )]
    /// <summary>
    /// Configuration Items for IceNet Application component.
    /// </summary>
    public class ApplicationConfig : RepositoryConfigBase<ApplicationConfig>
    {
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger( "ic.sk.ap" );

        /// <summary>
        /// Configuration data for reference attributes with value selection lists.
        /// </summary>
        public class ReferenceValueListConfig
        {
            /// <summary>
            /// Type name of the referenced attribute.
            /// </summary>
            public string AttrTypeName;
            /// <summary>
            /// Whether more than one element may be selected.
            /// </summary>
            public bool MultiSelect;
            /// <summary>
            /// List of possible values.
            /// </summary>
            public List<string> Values = new List<string>();
        }

        /// <summary>
        /// <see cref="ReferenceValueListConfig"/> instances keyed by <see cref="ReferenceValueListConfig.AttrTypeName"/>.
        /// </summary>
        public Dictionary<string, ReferenceValueListConfig> ReferenceValueLists =
            new Dictionary<string, ReferenceValueListConfig>();

        /// <summary>
        /// Method invked by base RepositoryConfigBase for reading the configuration.
        /// </summary>
        /// <param name="pRepository">
        /// Repository that contains the model that holds the configuration.
        /// </param>
        protected override void Load( IRepository pRepository )
        {
            s_pLog.Debug( "Loading IceNet.Application configuration..." );
            // If the package or the configuration folder is missing, nothing is loaded and no
            // error is raised. ReferenceValueLists then stays empty.
            if ( ModelUtils.ExistsPackageName( pRepository, "IceNet.Application" ) )
            {
                if ( pRepository.TryGetFolderByKey( ConfigKey, out var pConfigFolder ) )
                {
                    LoadReferenceValueLists( pRepository, pConfigFolder );
                }
                else
                    s_pLog.DebugFormat( "...Configuration folder [Key={0}] not found. No configuration available.", ConfigKey );
            }
            else
                s_pLog.Debug( "...Model package [Name=IceNet.Application] not found. No configuration available." );
        }

        /// <summary>
        /// Fills ReferenceValueLists with one entry per ReferenceValueList object in the
        /// configuration folder, keyed by the object name. That name doubles as AttrTypeName, so
        /// names must be unique.
        /// </summary>
        private void LoadReferenceValueLists( IRepository pRepository, IFolder pConfigFolder )
        {
            IObjType rvlType = pRepository.GetObjTypeByName( "IceNet.Application.ReferenceValueList" );

            // FindRange.Folder with pConfigFolder limits the search to the configuration folder.
            foreach ( IObject pRvl in ModelUtils.GetObjectsOfType( pRepository, rvlType, true, FindRange.Folder, pConfigFolder, 0 ) )
            {
                var config = new ReferenceValueListConfig
                {
                    AttrTypeName = pRvl.Name
                };
                pRvl.TryGetAttrValue( "IceNet.Application.ReferenceValueList", "MultiValue", out config.MultiSelect );
                // Only the first column of each table row is read. A non-string value there throws
                // InvalidCastException.
                foreach ( AttrValue[] row in pRvl.GetTableAttrValues() )
                    config.Values.Add( (string)row[0].Value );
                // Checked before Add so that a duplicate raises a configuration error naming the
                // object ID instead of a plain ArgumentException. Names are compared
                // case-sensitively, because the dictionary uses the default string comparer.
                if ( ReferenceValueLists.ContainsKey( pRvl.Name ) )
                    ExceptionUtils.ThrowConfigurationError( null, "Duplicate ReferenceValueList Object [ID=" + pRvl.Id + "] [Name=" + pRvl.Name + "]." );
                ReferenceValueLists.Add( pRvl.Name, config );
            }
        }
    }
}
