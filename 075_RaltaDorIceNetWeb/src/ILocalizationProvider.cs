/*
 * Declares a contract for looking up a text by its key.
 */
namespace RaltaDor.IceNet.Web
{
    public interface ILocalizationProvider
    {
        string L10n(string key);
    }
}
