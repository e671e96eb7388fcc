/*
 * Declares a license content writer that can be switched on or off and that either appends or
 * hashes one named part: header, body or footer.
 */
namespace RaltaDor.IceNet.CoreImpl.Base;
using System.Security;
using System.Text;
using System.Security.Cryptography;
using RaltaDor.IceNet.Core.Runtime;

interface ILicenseContentWriter
{
    bool IsEnabled { get; set; }

    void WriteTo(StringBuilder builder, LicenseContentPart part, qwqhlh context);
    void HashTo(HashAlgorithm hashAlgorithm, LicenseContentPart part, qwqhlh context);
}

enum LicenseContentPart
{
    Header,
    Body,
    Footer,
}
