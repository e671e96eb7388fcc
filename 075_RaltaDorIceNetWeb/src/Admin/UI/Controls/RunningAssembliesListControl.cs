/*
 * Lists the assemblies loaded into the current application domain with their simple name, full
 * name, version, file location and file version. If reading an assembly's location or file version
 * fails, the error text goes into that cell and the table is still built.
 */
namespace RaltaDor.IceNet.Web.Admin.UI.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Reflection;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using RaltaDor.IceNet.Web.UI;

	/// <summary>
	/// Class RunningAssembliesListControl
	/// </summary>
	public class RunningAssembliesListControl : IceNetWebControl, INamingContainer
	{
		/// <summary>
		/// Renders the contents of the control to the specified writer for display at design time.
		/// </summary>
		protected override void CreateChildControls()
		{
			this.CreateChildControlsInternal();
		}

		private void CreateChildControlsInternal()
		{
			var table = new Table();
			if (!this.Width.IsEmpty)
			{
				table.Width = this.Width;
			}

			var builder = new TableBuilder(table, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);
			builder.NewHeaderCell("Name");
			builder.NewHeaderCell("Technical Name");
			builder.NewHeaderCell("Version");
			builder.NewHeaderCell("File");
			builder.NewHeaderCell("File Version");
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();
			Array.Sort(assemblies, new VersionInAssemblies());
			Array.Sort(assemblies, static (x, y) => x.GetName().Name.CompareTo(y.GetName().Name));

			foreach (var assembly in assemblies)
			{
				builder.NewRow();
				builder.NewCell(assembly.GetName().Name);
				builder.NewCell(assembly.FullName);
				builder.NewCell(assembly.GetName().Version.ToString());

				var fileName = string.Empty;
				var fileVersion = string.Empty;

				try
				{
					// Reading Location throws for dynamically generated assemblies, and the
					// exception message then appears in the File column.
					fileName = assembly.Location;
				}
				catch (Exception ex)
				{
					fileName = ex.Message;
				}

				try
				{
					fileVersion = FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion;
				}
				catch (Exception ex)
				{
					fileVersion = ex.Message;
				}

				builder.NewCell(fileName);
				builder.NewCell(fileVersion);
			}
			this.Controls.Add(table);
		}

		/// <summary>
		/// Internal class to sort version numbers
		/// </summary>
		internal class VersionInAssemblies : IComparer<Assembly>
		{
			public int Compare(Assembly x, Assembly y)
			{
				var xVersion = x.GetName().Version.ToString();
				var yVersion = y.GetName().Version.ToString();

				if (xVersion == "0.0.0.0" && yVersion != "0.0.0.0")
				{
					return 1;
				}

				if (xVersion != "0.0.0.0" && yVersion == "0.0.0.0")
				{
					return -1;
				}

				return x.GetName().Name.CompareTo(y.GetName().Name);
			}
		}
	}
}
