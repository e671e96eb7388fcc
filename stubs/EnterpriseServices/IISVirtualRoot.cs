// Stand-in for System.EnterpriseServices.Internal.IISVirtualRoot (IIS 6 metabase virtual roots, .NET Framework
// only), written from the installation library's (003) Iis6Utils. Like the real class it reports failure through
// the error text, not by throwing: this machine has no IIS metabase.
namespace System.EnterpriseServices.Internal
{
    public class IISVirtualRoot
    {
        public void Create(string RootWeb, string inPhysicalDirectory, string VirtualDirectory, out string Error)
        {
            Error = "The IIS metabase (" + RootWeb + ") is not available on this computer.";
        }

        public void Delete(string RootWeb, string PhysicalDirectory, string VirtualDirectory, out string Error)
        {
            Error = "The IIS metabase (" + RootWeb + ") is not available on this computer.";
        }
    }
}
