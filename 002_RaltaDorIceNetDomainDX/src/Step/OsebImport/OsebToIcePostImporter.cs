/*
 * Abstract base for steps run after an OSEB import; subclasses implement Run using the protected
 * repository, folder and source directory.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.DX.Step.OsebImport
{
	public abstract class OsebToIcePostImporter
	{
		protected IRepository m_pRepository;
		protected IFolder m_pFolder;
		protected string m_ActualSourceFileDir;

		protected OsebToIcePostImporter()
		{

		}

		public abstract void Run(string vaultName);
	}
}
