/*
 * Asks the unmanaged runtime host, through COM, whether an assembly file's strong-name signature
 * verifies. It also offers small runtime checks for debugger attachment and assembly public key
 * tokens. StrongNameVerifier walks a chain of three COM objects, each obtained from the previous
 * one, and releases all of them however the walk ends. Any failure along the way, including an
 * exception, gives false.
 */
namespace RaltaDor.IceNet.CoreImpl.Base;
using System;
using System.Reflection;
using System.Runtime;
using System.Runtime.InteropServices;

static class StrongNameVerifier
{
    [DllImport("mscoree.dll")]
    private static extern int CLRCreateInstance(ref Guid xiidClsid, ref Guid xiidIid, ref IntPtr xppInterface);

    /// <summary>
    /// Turns every exception from the COM walk into false, so callers see only a yes or no.
    /// </summary>
    public static bool IsStrongNameValid(string filePath)
    {
        var isValid = false;

        try
        {
            isValid = VerifyStrongNameSignature(filePath);
        }
        catch (Exception)
        {
        }
        return isValid;
    }

    private static bool VerifyStrongNameSignature(string filePath)
    {
        qwqhms metaHost = null;
        qwqhmt runtimeInfo = null;
        qwqhmu strongName = null;

        try
        {
            var pointer = IntPtr.Zero;
            // Success needs both an HRESULT of 0 and a non-null pointer.
            if (CLRCreateInstance(ref ClsidClrMetaHost, ref IidClrMetaHost, ref pointer) == 0 && pointer != IntPtr.Zero)
            {
                metaHost = Marshal.GetObjectForIUnknown(pointer) as qwqhms;
                // The wrapper from GetObjectForIUnknown keeps its own reference, so the raw
                // pointer's reference is released at once. The same pattern repeats for each
                // object below.
                Marshal.Release(pointer);

                var clrVersion = Environment.Version.ToString();
                // Drops the last version component and prefixes a v, so a version string
                // 4.0.30319.42000 becomes v4.0.30319.
                var versionPrefix = "v" + clrVersion.Substring(0, clrVersion.LastIndexOf('.'));
                pointer = metaHost.wbdwjx(versionPrefix, ref IidClrRuntimeInfo);
                if (pointer != IntPtr.Zero)
                {
                    runtimeInfo = Marshal.GetObjectForIUnknown(pointer) as qwqhmt;
                    Marshal.Release(pointer);

                    pointer = runtimeInfo.pucjic(ref ClsidClrStrongName, ref IidClrStrongName);
                    if (pointer != IntPtr.Zero)
                    {
                        strongName = Marshal.GetObjectForIUnknown(pointer) as qwqhmu;
                        Marshal.Release(pointer);

                        sbyte wasVerified = 0;
                        // True only when the call returns 0 and also sets wasVerified to non-zero.
                        return strongName.lwbtfb(filePath, 1, ref wasVerified) == 0 && wasVerified != 0;
                    }
                }
            }
        }
        finally
        {
            // Released in reverse order of creation. A null here means that step was never
            // reached.
            if (strongName != null)
                Marshal.ReleaseComObject(strongName);
            if (runtimeInfo != null)
                Marshal.ReleaseComObject(runtimeInfo);
            if (metaHost != null)
                Marshal.ReleaseComObject(metaHost);
        }
        return false;
    }

    private static Guid ClsidClrMetaHost = new Guid(0x9280188D, 0x0E8E, 0x4867, 0xB3, 0x0C, 0x7F, 0xA8, 0x38, 0x84, 0xE8, 0xDE);
    private static Guid ClsidClrStrongName = new Guid(0xB79B0ACD, 0xF5CD, 0x409B, 0xB5, 0xA5, 0xA1, 0x62, 0x44, 0x61, 0x0B, 0x92);
    private static Guid IidClrStrongName = new Guid(0x9FD93CCF, 0x3280, 0x4391, 0xB3, 0xA9, 0x96, 0xE1, 0xCD, 0xE7, 0x7C, 0x8D);
    private static Guid IidClrMetaHost = new Guid(0xD332DB9E, 0xB9B3, 0x4125, 0x82, 0x07, 0xA1, 0x48, 0x84, 0xF5, 0x32, 0x16);
    private static Guid IidClrRuntimeInfo = new Guid(0xBD39D1D2, 0xBA2F, 0x486A, 0x89, 0xB0, 0xB4, 0xB0, 0xCB, 0x46, 0x68, 0x91);
}

class DotNetUtil
{
    /// <summary>
    /// アセンブリAssembly.FullNameからPublic Keyトークン文字列を返します。
    /// </summary>
    public static string GetPublicKeyToken(System.Reflection.Assembly assembly)
    {
        return RaltaDor.IceNet.Util.ByteArrayToHexString(
           assembly.GetName().GetPublicKeyToken()).ToLowerInvariant();
    }

    public static class RuntimeChecks
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int IsDebuggerPresent();

        public static bool IsDebuggerAttached()
        {
            // Only a return of exactly 1 counts as attached.
            return IsDebuggerPresent() == 1;
        }

        /// <summary>
        /// Returns StrongNameVerifier's yes-or-no answer for filePath.
        /// </summary>
        public static bool VerifyStrongName(string filePath, byte forceVerification, ref byte wasVerified)
        {
            return StrongNameVerifier.IsStrongNameValid(filePath);
        }
    }
}
