using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RaltaDor.PowerTools;

/// <summary>
/// File utility methods.
/// </summary>
public static class FileUtils {
  /// <summary>
  /// Returns the hash value of the specified content.
  /// </summary>
  public static string CalculateHash(byte[] aContent) {
    // X2 yields uppercase hex, lowered here so results match lowercase strings; byte 0xAB becomes
    // "ab", and a 20-byte SHA-1 gives 40 characters.
    return ToStringHex(CalculateHashSha1(aContent)).ToLower(CultureInfo.InvariantCulture);
  }

  /// <summary>
  /// Returns the hash value of the specified stream.
  /// </summary>
  public static string CalculateHash(Stream inputStream) {
    return ToStringHex(CalculateHashSha1(inputStream)).ToLower(CultureInfo.InvariantCulture);
  }

  /// <summary>
  /// Calculates the hash.
  /// </summary>
  public static string CalculateHash(string filePath) {
    // The file stream is disposed after hashing; a missing file throws from File.OpenRead.
    using (Stream stream = File.OpenRead(filePath)) return CalculateHash(stream);
  }

  private static byte[] CalculateHashSha1(byte[] aBytes) {
    byte[] aTemp;
    using ( SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider() ) {
      // This is one implementation of the abstract class SHA1.
      aTemp = sha.ComputeHash(aBytes);
    }
    return (aTemp);
  }

  /// <summary>
  /// Hashes from the stream's current position to its end.
  /// </summary>
  private static byte[] CalculateHashSha1(Stream aBytes) {
    byte[] aTemp;
    using ( SHA1CryptoServiceProvider sha = new SHA1CryptoServiceProvider() ) {
      // This is one implementation of the abstract class SHA1.
      aTemp = sha.ComputeHash(aBytes);
    }
    return (aTemp);
  }

  private static string ToStringHex(byte[] aBytes) {
    // Null or empty input is rejected rather than returning an empty string.
    if ( aBytes == null || aBytes.Length == 0 ) {
      throw new ArgumentException("byte[] must not be null or empty.", "aBytes");
    }

    StringBuilder tempSb = new StringBuilder(2 * aBytes.Length);

    for ( int j = 0; j < aBytes.Length; j++ ) {
      tempSb.AppendFormat("{0:X2}", aBytes[j]);
    }

    return tempSb.ToString();
  }
}
