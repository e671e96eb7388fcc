/*
 * Looks up localized strings by id from this assembly's resources, creating the resource manager
 * lazily on first use.
 */
using System.Reflection;

namespace RaltaDor.IceNet.Client.Studio.Resources.Texts;
public class CL10nHelper
{
    #region constants, enums

    protected static System.Resources.ResourceManager s_pResourceManager;
    #endregion

    #region public static methods

    public static string L10n(string textId)
    {
        string text;

        if (s_pResourceManager == null)
        {
			Assembly assembly = typeof(CL10nHelper).Assembly;
            s_pResourceManager = new System.Resources.ResourceManager("RaltaDor.IceNet.Client.Studio.Resources.Texts.Common", assembly);
        }

        text = s_pResourceManager.GetString(textId);
        // A missing id returns a visible marker instead of null, so "Save" becomes "[Save]".
        if (text == null)
            return ("[" + textId + "]");

        return (text);
    }

    #endregion
}
