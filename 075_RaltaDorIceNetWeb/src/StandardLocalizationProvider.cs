/*
 * Looks up a localized text first among the "Web" resource texts through TextUtils and, only when
 * that yields null, in this assembly's embedded Text resources.
 */
using System.Resources;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web
{
    public class StandardLocalizationProvider : ILocalizationProvider
    {
        static readonly ResourceManager DefaultResourceManager = new ResourceManager("RaltaDor.IceNet.Web.UI.Resources.Text", typeof(StandardLocalizationProvider).Assembly);

        public string L10n(string textId) { return TextUtils.GetResourceText("Web", textId, (string)null) ?? DefaultResourceManager.GetString(textId); }
    }
}
