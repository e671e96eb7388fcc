/*
 * Adds nothing to PageFooter; dialog pages get its behavior unchanged.
 */
using RaltaDor.IceNet.Web.Utils;
using System.Web.UI;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class DialogPageFooter : PageFooter
    {
        public DialogPageFooter()
        {
        }
    }
}
