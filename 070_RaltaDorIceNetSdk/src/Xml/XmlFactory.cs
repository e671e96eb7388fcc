using System.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Xml;

namespace RaltaDor.IceNet.Sdk.Xml
{
	/// <summary>
	/// Factory class to instantiate XML functionality without direct dependency on Xml implementation classes.
	/// </summary>
    public static class XmlFactory
    {	
		/// <summary>
		/// Encapsulates instantiation of an <see cref="IXmlModelImporter"/>.
		/// </summary>
		/// <param name="pRepository">The repository to be used.</param>
		/// <returns>An object implementing the <see cref="IXmlModelImporter"/> interface.</returns>
		public static IXmlModelImporter CreateModelImporter(IRepository pRepository)
		{
			// Every factory method calls a constructor marked obsolete. Keeping those calls here
			// lets callers depend only on the interfaces, and each call returns a new instance
			// with no shared state.
			return new XmlModelImporter(pRepository);
		}

		/// <summary>
		/// Encapsulates instantiation of an <see cref="IXmlModelUpdater"/>.
		/// </summary>
		/// <param name="pRepository">The repository to be used.</param>
		/// <returns>An object implementing the <see cref="IXmlModelUpdater"/> interface.</returns>
		public static IXmlModelUpdater CreateModelUpdater(IRepository pRepository)
		{
			return new XmlModelUpdater(pRepository);
		}

		/// <summary>
		/// Encapsulates instantiation of an <see cref="IXmlModelUpdatePreview"/>.
		/// </summary>
		/// <param name="pRepository">The repository to be used.</param>
		/// <returns>An object implementing the <see cref="IXmlModelUpdatePreview"/> interface.</returns>
		public static IXmlModelUpdatePreview CreateModelUpdatePreview(IRepository pRepository)
		{
			return new XmlModelUpdatePreview(pRepository);
		}

		/// <summary>
		/// Encapsulates instantiation of a step <see cref="IXmlModelUpdatePreview"/>.
		/// </summary>
		/// <param name="pRepository">The repository to be used.</param>
		/// <returns>An object implementing the <see cref="IXmlModelUpdatePreview"/> interface.</returns>
		public static IXmlModelUpdatePreview CreateModelUpdateStepPreview(IRepository pRepository)
		{
			// Returns the step preview type through the same IXmlModelUpdatePreview interface, so
			// callers cannot tell the two preview kinds apart by type.
			return new CoreImpl.Base.XmlModelUpdatePreview(pRepository); // the core preview writes update-step classes
		}

		/// <summary>
		/// Encapsulates instantiation of an <see cref="IXmlModelExporter"/>.
		/// </summary>
		/// <param name="pRepository">The repository to be used.</param>
		/// <returns>An object implementing the <see cref="IXmlModelExporter"/> interface.</returns>
		public static IXmlModelExporter CreateModelExporter(IRepository pRepository)
		{
			return new XmlModelExporter(pRepository);
		}

		/// <summary>
		/// Encapsulates instantiation of an <see cref="IXmlDataImporter"/>.
		/// </summary>
		/// <param name="pRepository">The repository to be used.</param>
		/// <returns>An object implementing the <see cref="IXmlDataImporter"/> interface.</returns>
		public static IXmlDataImporter CreateDataImporter(IRepository pRepository)
		{
			return new XmlDataImporter(pRepository);
		}

		/// <summary>
		/// Encapsulates instantiation of an <see cref="IXmlDataReader"/>.
		/// </summary>
		/// <param name="pReader">The XmlReader to be used.</param>
		/// <returns>An object implementing the <see cref="IXmlDataReader"/> interface.</returns>
		public static IXmlDataReader CreateDataReader(XmlReader pReader)
		{
			return new XmlDataReader(pReader);
		}

		/// <summary>
		/// Encapsulates instantiation of an <see cref="IXmlDataWriter"/>.
		/// </summary>
		/// <param name="pWriter">The XmlWriter to be used.</param>
		/// <returns>An object implementing the <see cref="IXmlDataWriter"/> interface.</returns>
		public static IXmlDataWriter CreateDataWriter(XmlWriter pWriter)
		{
			return new XmlDataWriter(pWriter);
		}

		/// <summary>
		/// Encapsulates instantiation of an <see cref="IXmlDataExporter"/>.
		/// </summary>
		/// <param name="pRepository">The repository to be used.</param>
		/// <returns>An object implementing the <see cref="IXmlDataExporter"/> interface.</returns>
		public static IXmlDataExporter CreateDataExporter(IRepository pRepository)
		{
			return new XmlDataExporter(pRepository);
		}

		/// <summary>
		/// Encapsulates instantiation of an <see cref="IXmlAdminExporter"/>.
		/// </summary>
		/// <param name="pRepository">The repository to be used.</param>
		/// <returns>An object implementing the <see cref="IXmlAdminExporter"/> interface.</returns>
		public static IXmlAdminExporter CreateAdminExporter(IDatabaseRepository pRepository)
		{
			// Admin export needs an IDatabaseRepository, unlike the other exporters, which take
			// any IRepository.
			return new XmlAdminExporter(pRepository);
		}

		/// <summary>
		/// Encapsulates instantiation of an <see cref="IXmlAdminReader"/>.
		/// </summary>
		/// <param name="pReader">The XmlReader to be used.</param>
		/// <returns>An object implementing the <see cref="IXmlAdminReader"/> interface.</returns>
		public static IXmlAdminReader CreateAdminReader(XmlReader pReader)
		{
			return new XmlAdminReader(pReader);
		}
    }
}
