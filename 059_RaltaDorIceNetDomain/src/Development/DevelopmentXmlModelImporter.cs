using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Domain.Development
{
    /// <summary>
    /// Imports the development base package into a repository: its model from the manifest
    /// (an .icemodel file, validated against the XML model schema when one is given; without a
    /// configured manifest the Development model embedded in this assembly), then the
    /// objects of its content (an .icedata file, optional) into the root folder. A package that
    /// already exists is updated in place, a missing one is imported. Runs inside the caller's
    /// transaction.
    /// </summary>
    public class DevelopmentXmlModelImporter
    {
        public DevelopmentXmlModelImporter( IRepository pRepository, string xmlModelSchemaFileName, string basePackageManifestFileName, string basePackageContentFileName )
        {
            mRepository = pRepository;
            mXmlModelSchemaFileName = xmlModelSchemaFileName;
            mBasePackageManifestFileName = basePackageManifestFileName;
            mBasePackageContentFileName = basePackageContentFileName;
        }

        public void Import()
        {
            // Model of the base package
            XmlReaderSettings lSettings = new XmlReaderSettings();
            if ( !string.IsNullOrEmpty( mXmlModelSchemaFileName ))
            {
                lSettings.Schemas.Add( null, mXmlModelSchemaFileName );
                lSettings.ValidationType = ValidationType.Schema;
            }
            XmlDocument lManifest = new XmlDocument();
            using ( XmlReader lReader = string.IsNullOrEmpty( mBasePackageManifestFileName )
                ? XmlReader.Create( typeof( DevelopmentXmlModelImporter ).Assembly.GetManifestResourceStream( "RaltaDor.IceNet.Domain.Development.ModelXml.IceNet.Development.icemodel" ), lSettings )
                : XmlReader.Create( mBasePackageManifestFileName, lSettings ))
            {
                lManifest.Load( lReader );
            }
            XmlElement lModel = lManifest.DocumentElement["Model"];
            if ( mRepository.TryGetPackageByName( lModel["Package"].GetAttribute( "Name" ), out _ ))
            {
                XmlFactory.CreateModelUpdater( mRepository ).UpdateModel( lModel );
            }
            else
            {
                XmlFactory.CreateModelImporter( mRepository ).ImportModel( lModel );
            }

            // Objects of the base package
            if ( !string.IsNullOrEmpty( mBasePackageContentFileName ))
            {
                using ( XmlReader lReader = XmlReader.Create( mBasePackageContentFileName ))
                {
                    XmlFactory.CreateDataImporter( mRepository ).Import( lReader, mRepository.RootFolder );
                }
            }
        }

        private readonly IRepository mRepository;
        private readonly string mXmlModelSchemaFileName;
        private readonly string mBasePackageManifestFileName;
        private readonly string mBasePackageContentFileName;
    }
}
