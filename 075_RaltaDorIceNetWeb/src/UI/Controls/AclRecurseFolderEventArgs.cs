/*
 * Event data carrying a folder; handlers can cancel through the inherited Cancel flag.
 */
using System.ComponentModel;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class AclRecurseFolderEventArgs : CancelEventArgs
    {
        public IFolder Folder;

        public AclRecurseFolderEventArgs()
        {
        }
    }
}
