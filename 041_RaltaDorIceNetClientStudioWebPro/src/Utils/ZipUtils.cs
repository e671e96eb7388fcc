/*
 * Wraps a stream in a zip writer with Zip64 turned off, so archives use the classic zip format.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.Utils;

public static class ZipUtils
{
    public static ZipOutputStream CreateCompatibleZipOutputStream(Stream baseOutputStream)
    {
        return new ZipOutputStream(baseOutputStream) { UseZip64 = UseZip64.Off };
    }
}
