/*
 * Base for commands that work on a repository. InitializeApplication looks up the stored
 * connection named by the service switch and checks that it is a database connection. It copies
 * that connection's settings and the effective user name into static application settings, and
 * hooks the assembly and vault callbacks. Execute then opens the repository around the subclass's
 * DoExecute, and turns any failure into a console error line, a log entry and exit code -1. A
 * nested table writer emits rows as padded columns or as CSV, and the NewLine and Dot properties
 * share a flag so that a run of progress dots ends its line before the next message.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using static RaltaDor.IceNet.Sdk.VaultsConfig;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
	/// <summary>
	/// Args must derive from the nested argument base, so every service command inherits the help,
	/// service and user switches.
	/// </summary>
	public abstract class ServiceCommandBase<Args> : CommandBase<Args> where Args : ServiceCommandBase<Args>.CommandLineArgumentsBase, new()
	{
		public new abstract class CommandLineArgumentsBase
		{
			[Argument(ArgumentType.AtMostOnce, LongName = "help", ShortName = "h")]
			public bool Help;

			[Argument(ArgumentType.Required, LongName = "service", ShortName = "s", HelpText = "The name of the service connection. Use the ice.NET Studio to edit the service connection settings.")]
			public string ServiceName = "";

			[Argument(ArgumentType.AtMostOnce, LongName = "user", ShortName = "u", HelpText = "Overwrites the user name in the connection settings (if set). Defaults to [Administrator] on database connections if no user name is specified in connection settings.")]
			public string UserName = "";
		}

		/// <summary>
		/// Collects column specs, then takes cells one row at a time; EndRow writes a header before
		/// the first row and clears the row state. Add all columns before the first WriteCell,
		/// because the cell array is sized from the column count at that moment.
		/// </summary>
		internal class TableWriter : IDisposable
		{
			public enum Format
			{
				FormattedText,
				Csv
			}

			private struct ColumnSpec
			{
				public string Name;
				public int Width;
				public bool AlignRight;
			}

			private List<ColumnSpec> m_ltColumns = new List<ColumnSpec>();
			private Format m_format;
			private TextWriter m_pWriter;
			private CsvWriter m_pCsvWriter;
			/// <summary>
			/// Cells of the current row; null between rows and allocated on the first WriteCell.
			/// </summary>
			private string[] m_aCells;
			/// <summary>
			/// Index of the next cell to fill in m_aCells.
			/// </summary>
			private int m_column;
			/// <summary>
			/// Set once the header has been written, so it is emitted only once.
			/// </summary>
			private bool m_isStarted;

			public TableWriter(TextWriter pWriter, Format format) : this(pWriter, format, CsvWriter.DefaultSeparator, CsvWriter.DefaultDelimiter)
			{
			}

			public TableWriter(TextWriter pWriter, Format format, char separator, char delimiter)
			{
				m_format = format;
				m_pWriter = pWriter;

				if (m_format == Format.Csv)
				{
					// Only CSV mode creates a CSV writer, so Dispose has nothing to release in
					// formatted-text mode.
					m_pCsvWriter = new CsvWriter(pWriter, separator, delimiter);
				}
			}

			public void Dispose()
			{
				if (m_pCsvWriter != null)
				{
					m_pCsvWriter.Dispose();
				}
			}

			public void AddColumn(string name, int width, bool alignRight)
			{
				m_ltColumns.Add(new ColumnSpec
				{
					Name = name,
					Width = width,
					AlignRight = alignRight
				});
			}

			public void WriteCell(string value)
			{
				if (m_aCells == null)
				{
					m_aCells = new string[m_ltColumns.Count];
				}
				// A row with more WriteCell calls than columns throws; a row with fewer leaves the
				// trailing cells null.
				if (m_column >= m_aCells.Length)
				{
					throw new ApplicationException("Column overflow.");
				}
				m_aCells[m_column] = value;
				m_column++;
			}

			public void EndRow()
			{
				if (m_format == Format.Csv)
				{
					if (!m_isStarted)
					{
						// The CSV header is the list of column names, written once ahead of the
						// first data row.
						m_pCsvWriter.WriteLine(m_ltColumns.ConvertAll(c => c.Name).ToArray());
						m_isStarted = true;
					}
					// EndRow with no cells written emits an empty line.
					if (m_aCells == null)
					{
						m_pCsvWriter.WriteLine();
					}
					else
					{
						// Null cells, such as unwritten trailing columns, become empty strings
						// before writing.
						m_aCells = Array.ConvertAll(m_aCells, s => s ?? "");
						m_pCsvWriter.WriteLine(m_aCells);
					}
				}
				else
				{
					if (!m_isStarted)
					{
						foreach (ColumnSpec column in m_ltColumns)
						{
							// Names are padded to the column width but not cut, so a longer name
							// pushes later columns right; a dashed rule of each width follows.
							Console.Write(column.Name.PadRight(column.Width) + " ");
						}
						Console.WriteLine();
						foreach (ColumnSpec column in m_ltColumns)
						{
							Console.Write("".PadRight(column.Width, '-') + " ");
						}
						Console.WriteLine();
						m_isStarted = true;
					}
					if (m_aCells == null)
					{
						Console.WriteLine();
					}
					else
					{
						for (int i = 0; i < m_aCells.Length; i++)
						{
							// Builds a composite-format alignment in which a positive width
							// right-aligns and a negative width left-aligns. For example, width 8
							// with AlignRight false gives "{0,-8}", so "abc" prints with five
							// trailing spaces, followed by a separating space.
							Console.Write(string.Format("{0," + (m_ltColumns[i].AlignRight ? m_ltColumns[i].Width : (-1 * m_ltColumns[i].Width)).ToString(CultureInfo.InvariantCulture) + "}", m_aCells[i]) + " ");
						}
						Console.WriteLine();
					}
				}
				// Resetting here makes the next WriteCell allocate a fresh row array.
				m_aCells = null;
				m_column = 0;
			}
		}

		/// <summary>
		/// Set by Dot and cleared by NewLine, so that exactly one pending line break is emitted.
		/// </summary>
		private bool m_needNewLine;

		protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.to.ad.sc");

		/// <summary>
		/// Assemblies handed to the application through RequestImplAssemblies; callers add to them
		/// through ImplAssemblies before Execute.
		/// </summary>
		private List<Assembly> m_ltImplAssemblies = new List<Assembly>();

		public IList<Assembly> ImplAssemblies => m_ltImplAssemblies;

		public ServiceCommandBase(string[] args) : base(args)
		{
		}

		public override int Execute()
		{
			try
			{
				InitializeApplication();

				// The repository access handle is disposed after DoExecute returns or throws.
				using (IceNetApplication.AccessRepository())
				{
					return DoExecute();
				}

			}
			catch (IceNetException pException)
			{
				// The application's own exception type also prints its error code with an ICE-
				// prefix; every other exception prints only its message.
				s_pLog.Error(pException.Message, pException);
				Console.WriteLine("Error ICE-{0}: {1}", pException.ErrorCode, pException.Message);
				return -1;
			}
			catch (Exception pException2)
			{
				s_pLog.Error(pException2.Message, pException2);
				Console.WriteLine("Error: {0}", pException2.Message);
				return -1;
			}
		}

		protected abstract int DoExecute();

		protected void InitializeApplication()
		{
			// -----------------------------------------------------------------------
			// Retrieve connection settings by service name
			// -----------------------------------------------------------------------
			ConnectionSettings.Connection connection = ConnectionSettings.GetConnection(Arguments.ServiceName);
			// Any non-database connection throws here, and Execute reports it as an error.
			if (connection.ConnectionType != ConnectionSettings.ConnectionType.Database)
			{
				throw new ApplicationException("Only database connections are allowed.");
			}
			// The user name is chosen in order: the user switch, then the connection's user, then
			// "Administrator". For example, with no switch and a connection user "ops", the result
			// is "ops".
			string userName = Arguments.UserName;
			if (string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(connection.User))
			{
				userName = connection.User;
			}
			if (string.IsNullOrEmpty(userName))
			{
				userName = "Administrator";
			}

			// -----------------------------------------------------------------------
			// Initialize some application settings
			// -----------------------------------------------------------------------
			IceNetApplication.DatabaseService = connection.DatabaseService;
			// These are static application settings, and they are set here before Execute opens
			// the repository.
			IceNetApplication.DatabaseConnectionString = connection.DatabaseConnectionString;
			IceNetApplication.LicenseFilePath = "builtinlicense://RaltaDor.IceNet.Tools.AdminCmd.license.xml,iceadm";
			IceNetApplication.IceNetUserName = userName;

			// -----------------------------------------------------------------------
			// Initialize PiC model, database, persistence and core
			// -----------------------------------------------------------------------
			IceNetApplication.RequestImplAssemblies += delegate(object sender, RequestImplAssembliesEventArgs e)
			{
				// Copies the list when the event is raised, so additions made before then are
				// included.
				e.Assemblies = m_ltImplAssemblies.ToArray();
			};

			// For each requested vault, the handler first tries the connection's vault XML. It
			// falls back to the default configuration by vault name when there is no XML or no
			// entry matches that name.
			IceNetApplication.RequestVaultProtocol += delegate(object sender, RequestVaultProtocolEventArgs e)
			{
				// Get vault configuration from service settings if possible
				// ---------------------------------------------------------
				if (!string.IsNullOrEmpty(connection.VaultsXmlSettings))
				{
					// Load vault configuration from service
					// -------------------------------------
					XmlDocument xmlConfigDoc = new XmlDocument();
					try
					{
						xmlConfigDoc.LoadXml(connection.VaultsXmlSettings);
					}
					catch (XmlException pException)
					{
						// Malformed XML stops with an error that names the vault, rather than
						// falling back to the default.
						throw new ApplicationException(string.Format("Cannot read XML configuration for vault [Name={0}]: {1}", e.VaultName, pException.Message), pException);
					}

					if (VaultUtils.CreateVaultConfiguration(xmlConfigDoc.DocumentElement, PathUtils.GetApplicationBasePath()).TryGetValue(e.VaultName, out VaultConfig configObj))
					{
						e.VaultProtocol = VaultUtils.RequestVaultProtocolFromConfig(e.Repository, configObj);
					}
				}

				// Built-in default vault handling
				// -------------------------------
				if (e.VaultProtocol == null)
				{
					e.VaultProtocol = VaultUtils.RequestVaultProtocolFromConfig(e.Repository, e.VaultName);
				}
			};
		}

		protected IDatabaseRepository Repository => IceNetApplication.Repository;

		protected void DiscardCurrentRepository() => IceNetApplication.DiscardCurrentRepository();

		protected string NewLine
		{
			get
			{
				// Returns a line break only once after one or more dots. For example, three Dots
				// followed by WriteLine("done") print "...", a line break, then "done".
				string result = "";
				if (m_needNewLine)
				{
					m_needNewLine = false;
					result = Environment.NewLine;
				}
				return result;
			}
		}

		protected string Dot
		{
			get
			{
				// Marks that the console output now sits mid-line.
				m_needNewLine = true;
				return ".";
			}
		}

		protected void WriteLine()
		{
			Console.WriteLine(NewLine);
			// The console and the log receive the same text, but the pending line break goes only
			// to the console.
			s_pLog.Info("");
		}

		protected void WriteLine(string value)
		{
			Console.WriteLine(NewLine + value);
			s_pLog.Info(value);
		}

		protected void WriteLine(string format, params object[] args)
		{
			Console.WriteLine(NewLine + format, args);
			s_pLog.InfoFormat(format, args);
		}
	}
}
