/*
 * Declares the handler signature for events that carry a CustomizableAttributeRowEventArgs.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public delegate void CustomizableAttributeRowEventHandler(object sender, CustomizableAttributeRowEventArgs e);
}
