/*
 * Declares Win32 kernel32 imports for named file mappings, which let processes share a block of
 * memory, plus two license-related interfaces. A mapping is created with CreateFileMapping or
 * opened by name with OpenFileMapping. A view is then mapped with MapViewOfFile, released with
 * UnmapViewOfFile, and the handle is closed with CloseHandle. The interfaces carry no code.
 */
namespace RaltaDor.IceNet.CoreImpl.Base;
using System;
using System.Linq;
using System.Security.Cryptography;

/// <summary>
/// ファイルマッピング用のネイティブ関数を定義します。
/// </summary>
public static class FileMappingNativeMethods
{
    #region from winbase.h

    /// <summary>
    /// Flags for the dwDesiredAccess argument of MapViewOfFile and OpenFileMapping. They can be
    /// combined, so FileMapRead | FileMapWrite is 0x6.
    /// </summary>
    public enum FileMapAccess : int
    {
        FileMapCopy = 0x00000001,
        FileMapWrite = 0x00000002,
        FileMapRead = 0x00000004,
        AllAccess = 0x0000001F,
    }

    // メモリ拡張(マルチプロセス間でやりとり)
    [System.Runtime.InteropServices.DllImport("kernel32",
         EntryPoint = "CreateFileMapping",
         CharSet = System.Runtime.InteropServices.CharSet.Auto,
         SetLastError = true)]
    private static extern IntPtr CreateFileMappingNative(
       IntPtr hFile,
       IntPtr lpAttributes,
       int flProtect,
       int dwMaximumSizeHigh,
       int dwMaximumSizeLow,
       string lpName);

    /// <summary>
    /// Takes the size low word before the high word and swaps them back into native order, so a
    /// 4096-byte mapping passes dwMaximumSizeLow 4096 and dwMaximumSizeHigh 0. The native call
    /// returns IntPtr.Zero on failure, and SetLastError lets Marshal.GetLastWin32Error report why.
    /// </summary>
    public static IntPtr CreateFileMapping(
       IntPtr hFile,
       IntPtr lpAttributes, // null
       int flProtect,
       int dwMaximumSizeLow,
       int dwMaximumSizeHigh,
       string lpName)
       => CreateFileMappingNative(hFile, lpAttributes, flProtect, dwMaximumSizeHigh, dwMaximumSizeLow, lpName);

    [System.Runtime.InteropServices.DllImport("kernel32",
       SetLastError = true)]
    public static extern IntPtr MapViewOfFile(
       IntPtr hFileMappingObject,
       int dwDesiredAccess,
       int dwFileOffsetHigh,
       int dwFileOffsetLow,
       int dwNumBytesToMap);

    [System.Runtime.InteropServices.DllImport("kernel32",
        CharSet = System.Runtime.InteropServices.CharSet.Auto,
        SetLastError = true)]
    public static extern IntPtr OpenFileMapping(
        int dwDesiredAccess,   // 取得するアクセス許可権限
        bool bInheritHandle,   // 継承するかどうかを表す Boolean 値
        string lpName);

    [System.Runtime.InteropServices.DllImport("kernel32",
     SetLastError = true)]
    public static extern bool UnmapViewOfFile(IntPtr lpBaseAddress);

    [System.Runtime.InteropServices.DllImport("kernel32", SetLastError = true)]
    public static extern bool CloseHandle(IntPtr handle);

    #endregion
}

/// <summary>
/// ライセンス情報を保持します。
/// </summary>
public interface ILicenseInfoHolder
{
    RaltaDor.IceNet.Core.Runtime.ILicenseInfo LicenseInfo { get; set; }
}

public interface ILicenseAccessHook
{
    /// <summary>
    /// hmac検証処理。
    /// </summary>
    void VerifyHmac(byte[] aXmfContent);
    /// <summary>
    /// ライセンスへアクセスする前の処理。
    /// </summary>
    void BeforeAccess();
    /// <summary>
    /// ライセンスへアクセスした後の処理。
    /// </summary>
    byte[] AfterAccess();
}
