/*
 * Gives user controls the same text lookup as pages by calling BasePage.L10n.
 */
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Studio.Web.UI
{
    public abstract class BaseUserControl : IceNetWebUserControl
    {
        public string L10n(string textId)
        {
            return BasePage.L10n(textId);
        }
    }

}
