/*
 * Round-trips data through the AES, HMAC and DPAPI helpers in SecurityUtils. The AES and HMAC
 * tests also pin the output length for every input size below 1000 bytes, so any change to padding
 * or framing breaks them. The HMAC string-array tests check that every field, including empty
 * ones, comes back unchanged.
 */
using System.Security.Cryptography;
using System.Text;
using NUnit.Framework;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain.DX.Excel.Csv;

namespace RaltaDor.IceNet.Test.Base.Security
{
	[TestFixture]
	public class SecurityUtilsTest
	{
		#region AES

		[Test]
		public void AesEncodeTest()
		{
			var key = new byte[32];
			// Copies the first 32 ASCII characters of the 44-character passphrase into a 32-byte
			// key, the AES-256 key size; a phrase shorter than 32 characters would make GetBytes
			// throw.
			Encoding.ASCII.GetBytes("This is a stupid but long enough passphrase.", 0, 32, key, 0);

			var input = Encoding.ASCII.GetBytes("Hello world...");

			var encrypted = SecurityUtils.AesEncrypt(key, input);
			var decrypted = SecurityUtils.AesDecrypt(key, encrypted);

			Assert.AreEqual(Encoding.ASCII.GetString(decrypted), Encoding.ASCII.GetString(input));

			// Each pass encrypts the previous decrypted output, so any corruption would build up
			// and be caught by the comparison with the original input.
			for (var i = 0; i < 1000; i++)
			{
				encrypted = SecurityUtils.AesEncrypt(key, decrypted);
				decrypted = SecurityUtils.AesDecrypt(key, encrypted);

				Assert.AreEqual(Encoding.ASCII.GetString(decrypted), Encoding.ASCII.GetString(input));
			}
		}

		[Test]
		public void AesEncode1000Test()
		{
			var key = new byte[32];
			Encoding.ASCII.GetBytes("This is a stupid but long enough passphrase.", 0, 32, key, 0);

			for (var i = 0; i < 1000; i++)
			{
				// The loop starts at zero, so an empty input is also encrypted and must come back
				// empty.
				var input = new byte[i];

				using (var rngCsp = new RNGCryptoServiceProvider())
				{
					rngCsp.GetBytes(input);
				}

				var encrypted = SecurityUtils.AesEncrypt(key, input);
				var decrypted = SecurityUtils.AesDecrypt(key, encrypted);

				Assert.AreEqual(input, decrypted);
				// Expected length is 16 bytes ahead of the ciphertext plus whole 16-byte blocks
				// with at least one byte of padding; 14 bytes give 16 + 1 * 16 = 32, and 16 bytes
				// give 16 + 2 * 16 = 48.
				Assert.AreEqual(16 + (input.Length / 16 + 1) * 16, encrypted.Length);

				OutputText.WriteLine(input.Length + "|" + encrypted.Length + "|" + decrypted.Length);
			}
		}

		#endregion

		#region HMAC/Sign

		[Test]
		public void HmacSignTest()
		{
			var key = new byte[32];
			Encoding.ASCII.GetBytes("This is a stupid but long enough passphrase.", 0, 32, key, 0);

			var input = Encoding.ASCII.GetBytes("Hello world...");

			var encrypted = SecurityUtils.HmacEncryptAndSign(key, input);

			Assert.IsTrue(SecurityUtils.HmacTryVerifyAndDecrypt(key, encrypted, out byte[] decrypted), "Verification must pass.");
			Assert.AreEqual(Encoding.ASCII.GetString(decrypted), Encoding.ASCII.GetString(input));

			// Unlike the AES loop, this one starts at length 1, so empty input is not covered
			// here.
			for (var i = 1; i < 1000; i++)
			{
				var testData = new byte[i];

				using (var rngCsp = new RNGCryptoServiceProvider())
				{
					rngCsp.GetBytes(testData);
				}

				encrypted = SecurityUtils.HmacEncryptAndSign(key, testData);

				Assert.IsTrue(SecurityUtils.HmacTryVerifyAndDecrypt(key, encrypted, out byte[] decrypted2), "Verification must pass.");
				Assert.AreEqual(testData, decrypted2);

				// HMAC length
				Assert.AreEqual(16 + (testData.Length / 16 + 1) * 16 + 32, encrypted.Length);
			}
		}

		[Test]
		public void HmacSignStringDataTest()
		{
			var key = new byte[32];
			Encoding.ASCII.GetBytes("This is a stupid but long enough passphrase.", 0, 32, key, 0);
			// The string-array overloads take the key as a hex string, so the same 32 bytes are
			// converted to hex first.
			var keyHex = CollectionUtils.ConvertToHexString(key);

			// The inputs cover quotes, commas, embedded newlines, an empty field and a zero-length
			// array; Assert.AreEqual compares arrays element by element, so each must come back
			// exactly.
			var inputs = new[]
			{
				new [] { "The", "quick", "brown", "fox", "jumps", "over", "the", "lazy", "dog." },
				new [] { "Testing", "the", "'CSV encoding'", "capabilities", "a \n l,i,t,t,l,e \n bit." },
				new [] { "Only one field" },
				new [] { "One", "", "empty", "field" },
				new string[] { }
			};

			foreach (var input in inputs)
			{
				var encrypted = SecurityUtils.HmacEncryptAndSign(keyHex, input);
				
				Assert.IsTrue(SecurityUtils.HmacTryVerifyAndDecrypt(keyHex, encrypted, out string[] decrypted), "Verification must pass.");
				Assert.AreEqual(input, decrypted);

				OutputText.WriteLine("[" + string.Join("|", input) + "]");
				OutputText.WriteLine("[" + CsvWriter.Join(input) + "]");
				OutputText.WriteLine("[" + encrypted + "]");
				OutputText.WriteLine("---");
			}
		}

		[Test]
		[Description("HMAC signatures created with Base64Variant.Default are expected to be verified with Base64Variant.Url.")]
		public void HmacBase64VariantCompatibilityTest()
		{
			var key = new byte[32];
			Encoding.ASCII.GetBytes("This is a stupid but long enough passphrase.", 0, 32, key, 0);
			var keyHex = CollectionUtils.ConvertToHexString(key);

			var inputs = new[]
			{
				new [] { "The", "quick", "brown", "fox", "jumps", "over", "the", "lazy", "dog." },
				new [] { "Testing", "the", "'CSV encoding'", "capabilities", "a \n l,i,t,t,l,e \n bit." },
				new [] { "Only one field" },
				new [] { "One", "", "empty", "field" },
				new string[] { }
			};

			foreach (var input in inputs)
			{
				// Encoding with the Default Base64 variant and decoding with the Url variant must
				// still succeed and give back the same fields.
				var encrypted = SecurityUtils.HmacEncryptAndSign(keyHex, SecurityUtils.Base64Variant.Default, input);

				Assert.IsTrue(SecurityUtils.HmacTryVerifyAndDecrypt(keyHex, SecurityUtils.Base64Variant.Url, encrypted, out string[] decrypted), "Verification must pass.");
				Assert.AreEqual(input, decrypted);
			}
		}

		#endregion
	
		#region Windows Data Protection API (DPAPI)

		[Test]
		public void DataProtectionTest()
		{
			const string input = "This is a stupid but long enough text.";
			OutputText.WriteLine("Original: [{0}]", input);

			// With DPAPI the LocalMachine scope lets any account on the same machine decrypt the
			// result, so the text cannot be decrypted on another machine.
			var encrypted = SecurityUtils.DpEncrypt(input, SecurityUtils.DpKeyStore.LocalMachine);
			OutputText.WriteLine("Encrypted: [{0}]", encrypted);

			// Get decrypted string
			var decrypted = SecurityUtils.DpDecrypt(encrypted, SecurityUtils.DpKeyStore.LocalMachine);
			OutputText.WriteLine("Decrypted: [{0}]", decrypted);

			Assert.AreEqual(input, decrypted);
		}
		#endregion
	}
}
