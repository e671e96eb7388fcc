/*
 * Collects a documentation object's markup texts, overview charts and per-package charts into an
 * HtmlGenerator, then has it export HTML, or XML that is then turned into an XSL-FO file by an
 * embedded XSLT. Each chart's stored content is copied into the target directory under a
 * GUID-based name and registered with its folder path from GenCompletePath. The Zip methods run
 * the matching build in a fresh temp directory, pack its top-level files flat into an in-memory
 * zip and remove the directory unless the KeepTempFiles debug setting is "true". The generator is
 * filled completely before its export call runs.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.Development.BusinessObjects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.Documentation
{
	public class DocumentationBuilder
	{
		/// <summary>
		/// Resolves documented package names to repository packages and supplies the model chart
		/// type used to classify charts.
		/// </summary>
		internal IRepository Repos;
		/// <summary>
		/// Source of every text, chart and package that goes into the output; set once in the
		/// constructor.
		/// </summary>
		internal IDocumentation _documentation;

		public DocumentationBuilder(IRepository pRepository, IDocumentation pDocumentation)
		{
			this.Repos = pRepository;
			this._documentation = pDocumentation;
		}

		public void BuildDocumentationHtml(string targetDirectory)
		{
			var hg = new HtmlGenerator(Repos, targetDirectory);

			// markup texts
			foreach (var rowHandler in _documentation.GetTableAttributes())
			{
				// Converts the row's stored item type into the type used in the markup-text key.
				var itemType = DocumentableItemUtils.GetItemTypeFromXml(rowHandler.ItemType);
				var itemName = rowHandler.ItemName;
				var markupText = rowHandler.MarkupText;

				// Indexer assignment, so a later row with the same type and name overwrites an
				// earlier one instead of throwing.
				hg.MarkupTexts[Pair.Make(itemType, itemName)] = markupText;
			}
			// charts
			foreach (var relationshipCharts in _documentation.GetRelationships("IceNet.Development.OverviewCharts", RelDirection.Forward))
			{
				var chart = relationshipCharts.ObjectTo.Cast<IChart>();
				// The GUID keeps charts with equal names from overwriting each other's files in
				// the shared target directory.
				var destFilename = Path.Combine(targetDirectory, ("chart_" + Guid.NewGuid()) + ".xml");
				byte[] content;
				// The chart's stored bytes are written to disk unchanged; the generator reads them
				// from the file name passed below.
				chart.Cast<IFile>().ReadContent(out content);
				using (var destFile = File.Create(destFilename))
					destFile.Write(content, 0, content.Length);

				// Anything not of the model chart type is treated as a data chart.
				var ct = chart.IsOf(Repos.GetObjTypeByName("IceNet.Development.ModelChart")) ? ChartType.ModelChart : ChartType.DataChart;
                hg.AddOverviewChart(ct, destFilename, GenCompletePath(chart), chart.Name, relationshipCharts.Description);
			}

			var packages = new List<IPackage>();
			for (var i = 0; i < _documentation.DocumentedPackages.Length; i++)
			{
				var docModPackage = _documentation.DocumentedPackages[i];
				// The generator receives repository packages, found by the documented entry's
				// name, in DocumentedPackages order.
				var fromPackage = Repos.GetPackageByName(docModPackage.Name);
				packages.Add(fromPackage);
				// The repository package's name is the caption that groups this package's charts
				// in the generator.
				var packageCaption = fromPackage.Name;
				// charts
				foreach (var relationshipCharts in docModPackage.GetRelationships("IceNet.Development.PackageCharts", RelDirection.Forward))
				{
					var chart = relationshipCharts.ObjectTo.Cast<IChart>();
					var destFilename = Path.Combine(targetDirectory, ("chart_" + Guid.NewGuid()) + ".xml");
					byte[] content;
					chart.Cast<IFile>().ReadContent(out content);
					using (var destFile = File.Create(destFilename))
						destFile.Write(content, 0, content.Length);

					var ct = chart.IsOf(Repos.GetObjTypeByName("IceNet.Development.ModelChart")) ? ChartType.ModelChart : ChartType.DataChart;
					hg.AddPackageChart(packageCaption, ct, destFilename, GenCompletePath(chart), chart.Name, relationshipCharts.Description);
				}
			}
			// Called after the loop so the array holds every documented package.
			hg.SetPackages(packages.ToArray());

			// info
			hg.Caption = _documentation.Name;
			hg.Author   = _documentation.Author;
			hg.Company  = _documentation.Company;
			hg.Version  = _documentation.Version;

			// Item type Documentation with an empty name selects the top-level text for the whole
			// document.
			hg.MarkupText = _documentation.GetMarkupText(DocumentableItemType.Documentation, "");
			hg.ExportHtml();
		}

		public byte[] BuildDocumentationHtmlZip()
		{
			var zipFileBuffer = new MemoryStream();
			// A new GUID-named directory per call keeps concurrent builds from sharing or deleting
			// each other's files.
			var tempDir = Path.Combine(Path.GetTempPath(), "icedocbuild_" + Guid.NewGuid());
			Directory.CreateDirectory(tempDir);
			try
			{
				this.BuildDocumentationHtml(tempDir);
				var zOut = ZipUtils.CreateCompatibleZipOutputStream(zipFileBuffer);
				// GetFiles returns full paths and Path.Combine returns its second argument when
				// that is rooted, so the combine yields the same path; subdirectories are not
				// included.
				foreach (var destFilename in Directory.GetFiles(tempDir))
				{
					using (var srcFile = File.OpenRead(Path.Combine(tempDir, destFilename)))
					{
						// Each file is read whole into memory; the int cast limits this to files
						// under 2 GB.
						var buffer = new byte[srcFile.Length];
						srcFile.Read(buffer, 0, (int)srcFile.Length);

						// Only the file name is kept, so the archive is flat.
						var entry = new ZipEntry(Path.GetFileName(destFilename));
						entry.DateTime = DateTime.UtcNow;
						zOut.PutNextEntry(entry);
						zOut.Write(buffer, 0, buffer.Length);
					}
				}
				// Finish writes the zip's central directory; the MemoryStream's ToArray still
				// works after Close.
				zOut.Finish();
				zOut.Close();
			}
			finally
			{
				// With KeepTempFiles set to "true" the directory is left for inspection.
				if (!XmlConfigBase<DevelopmentConfig>.Settings.DebugSettingEquals("KeepTempFiles", "true"))
				{
					try
					{
						Directory.Delete(tempDir, true);
					}
					catch (Exception exp)
					{
						// Cleanup failure is only logged, so a successful build still returns its
						// zip.
						log.Error("DocumentationBuilder: cannot cleanup temp directory: " + exp.Message, exp);
					}
				}
			}
			return zipFileBuffer.ToArray();
		}

		/// <summary>
		/// Fills the generator exactly as BuildDocumentationHtml does, but exports XML and adds an
		/// FO conversion step.
		/// </summary>
		public void BuildDocumentationXml(string targetDirectory)
		{
			var hg = new HtmlGenerator(Repos, targetDirectory);

			// markup texts
			foreach (var rowHandler in _documentation.GetTableAttributes())
			{
				var itemType = DocumentableItemUtils.GetItemTypeFromXml(rowHandler.ItemType);
				var itemName = rowHandler.ItemName;
				var markupText = rowHandler.MarkupText;

				hg.MarkupTexts[Pair.Make(itemType, itemName)] = markupText;
			}
			// charts
			foreach (var relationshipCharts in _documentation.GetRelationships("IceNet.Development.OverviewCharts", RelDirection.Forward))
			{
				var chart = relationshipCharts.ObjectTo.Cast<IChart>();
				var destFilename = Path.Combine(targetDirectory, ("chart_" + Guid.NewGuid()) + ".xml");
				byte[] content;
				chart.Cast<IFile>().ReadContent(out content);
				using (var destFile = File.Create(destFilename))
					destFile.Write(content, 0, content.Length);

				var ct = chart.IsOf(Repos.GetObjTypeByName("IceNet.Development.ModelChart")) ? ChartType.ModelChart : ChartType.DataChart;
                hg.AddOverviewChart(ct, destFilename, GenCompletePath(chart), chart.Name, relationshipCharts.Description);
			}

			var packages = new List<IPackage>();
			for (var i = 0; i < _documentation.DocumentedPackages.Length; i++)
			{
				var docModPackage = _documentation.DocumentedPackages[i];
				var fromPackage = Repos.GetPackageByName(docModPackage.Name);
				packages.Add(fromPackage);
				var packageCaption = fromPackage.Name;
				// charts
				foreach (var relationshipCharts in docModPackage.GetRelationships("IceNet.Development.PackageCharts", RelDirection.Forward))
				{
					var chart = relationshipCharts.ObjectTo.Cast<IChart>();
					var destFilename = Path.Combine(targetDirectory, ("chart_" + Guid.NewGuid()) + ".xml");
					byte[] content;
					chart.Cast<IFile>().ReadContent(out content);
					using (var destFile = File.Create(destFilename))
						destFile.Write(content, 0, content.Length);

					var ct = chart.IsOf(Repos.GetObjTypeByName("IceNet.Development.ModelChart")) ? ChartType.ModelChart : ChartType.DataChart;
					hg.AddPackageChart(packageCaption, ct, destFilename, GenCompletePath(chart), chart.Name, relationshipCharts.Description);
				}
			}
			hg.SetPackages(packages.ToArray());

			// info
			hg.Caption  = _documentation.Name;
			hg.Author   = _documentation.Author;
			hg.Company  = _documentation.Company;
			hg.Version  = _documentation.Version;

			hg.MarkupText = _documentation.GetMarkupText(DocumentableItemType.Documentation, "");
			hg.ExportXml();

			// convert to fo
			var xslt = new XslCompiledTransform();
			// The stylesheet comes from a manifest resource in this assembly.
			xslt.Load(XmlReader.Create(this.GetType().Assembly.GetManifestResourceStream("RaltaDor.IceNet.Domain.Development.Documentation.HtmlResources.fo_convert.xslt")!));
			// Reads modeldoc.xml from the target directory, where the transform expects ExportXml
			// to have written it, and writes modeldoc.fo beside it.
			xslt.Transform(Path.Combine(targetDirectory, "modeldoc.xml"), Path.Combine(targetDirectory, "modeldoc.fo"));
		}

		/// <summary>
		/// Walks from the chart's own folder up through ParentFolder until null, innermost first; a
		/// chart in folder B inside root A yields [B, A].
		/// </summary>
		private List<IFolder> GenCompletePath(IChart aloife)
		{
			var result = new List<IFolder>();
			var _folder = aloife.Folder;
			result.Add(_folder);
			
			while ((_folder = _folder.ParentFolder) != null)
			{
				result.Add(_folder);
			}
			return result;
		}

		/// <summary>
		/// The archive holds the chart files, the generated XML and the FO output, all at top
		/// level.
		/// </summary>
		public byte[] BuildDocumentationXmlZip()
		{
			var zipFileBuffer = new MemoryStream();
			var tempDir = Path.Combine(Path.GetTempPath(), "icedocbuild_" + Guid.NewGuid());
			Directory.CreateDirectory(tempDir);
			try
			{
				this.BuildDocumentationXml(tempDir);
				var zOut = ZipUtils.CreateCompatibleZipOutputStream(zipFileBuffer);
				foreach (var destFilename in Directory.GetFiles(tempDir))
				{
					using (var srcFile = File.OpenRead(Path.Combine(tempDir, destFilename)))
					{
						var buffer = new byte[srcFile.Length];
						srcFile.Read(buffer, 0, (int)srcFile.Length);

						var entry = new ZipEntry(Path.GetFileName(destFilename));
						entry.DateTime = DateTime.UtcNow;
						zOut.PutNextEntry(entry);
						zOut.Write(buffer, 0, buffer.Length);
					}
				}
				zOut.Finish();
				zOut.Close();
			}
			finally
			{
				if (!XmlConfigBase<DevelopmentConfig>.Settings.DebugSettingEquals("KeepTempFiles", "true"))
				{
					try
					{
						Directory.Delete(tempDir, true);
					}
					catch (Exception exp)
					{
						log.Error("DocumentationBuilder: cannot cleanup temp directory: " + exp.Message, exp);
					}
				}
			}
			return zipFileBuffer.ToArray();
		}

		/// <summary>
		/// One logger shared by all instances; used only for temp-directory cleanup failures.
		/// </summary>
		internal static readonly ILogger log = LoggingUtils.GetLogger("ic.dm.dv.dc");
	}

	/// <summary>
	/// Plain data holder for one chart's identity, content, name, caption and folder path; it
	/// carries no behavior.
	/// </summary>
	public class ChartInfo
	{
		public string ChartId;
		public ChartType ChartType;
		public byte[] ChartData;
		public string ChartMap;
		public string ChartName;
		public string ChartCaption;
		public IFolder[] ChartPath;
	}
}
