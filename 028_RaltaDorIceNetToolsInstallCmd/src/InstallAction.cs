using System.Text;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    /// <summary>
    /// Defines a default install action that reports the installed model packages.
    /// </summary>
    public class InstallAction
    {
        /// <summary>
        /// Initializes a new instance of the InstallAction's class.
        /// </summary>
        public InstallAction()
        {
        }

        /// <summary>
        /// Install dummy.
        /// </summary>
        /// <param name="pRepository">The repository.</param>
        /// <param name="sbMessages">The install messages.</param>
        /// <returns>True if the installation was successful, else false.</returns>
        public bool Install(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            sbMessages.AppendLine("Starting default install...");
            sbMessages.AppendLine();

            sbMessages.AppendLine("Installed model packages:");
            sbMessages.AppendLine();
            // Each package is listed as its name followed by its version in brackets, for example
            // "    Core [1.2]".
            foreach (var pPackage in pRepository.GetPackages())
            {
                sbMessages.AppendLine("    " + pPackage.Name + " [" + pPackage.Version + "]");
            }
            sbMessages.AppendLine();

            sbMessages.AppendLine("...done.");

            // This action always returns true; it only reports what is installed and changes
            // nothing.
            return true;
        }
    }
}
