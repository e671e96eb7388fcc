/*
 * Checks the RSA helpers in SecurityUtils: key creation, signing and verifying, and encrypting and
 * decrypting, using private keys held as XML strings in embedded resources. The 2048-bit signing
 * test also signs and verifies the same data through RSACryptoServiceProvider, using the two
 * private helpers, to compare the SDK against the framework's PKCS#1 formatter.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Security
{
	[TestFixture]
	public class RsaTest
	{
		[Test]
		public void RsaCreate2048bitKeyTest()
		{
			var key = SecurityUtils.RsaCreatePrivateKey(2048);

			var doc = new XmlDocument();
			// Loading the generated key into XmlDocument is the check that it is well-formed XML,
			// and LoadXml throws if it is not.
			doc.LoadXml(key);

			var path = Path.GetTempFileName();
			doc.Save(path);

			// Clean Up
			File.Delete(path);
		}

		[Test]
		public void RsaSignAndVerifyTest()
		{
			var buffer = Encoding.ASCII.GetBytes("Hello world...");
			
			// The resource name is the namespace plus file name of an embedded resource in the
			// test assembly; a different name means the key text cannot be found.
			var privateKey = ReflectionUtils.GetTextResource(typeof(RsaTest).Assembly, "RaltaDor.IceNet.Test.Base.Security.rsa1024.xml");
			var signature = SecurityUtils.RsaCreateDigitalSignature(privateKey, SecurityUtils.RsaSigningHash.Sha256, buffer);
			
			OutputText.WriteLine("Signature = [{0}]", signature);

			// The private key XML is passed to the verifier as well, so the same string serves for
			// both signing and verifying.
			Assert.IsTrue(SecurityUtils.RsaVerifyDigitalSignature(privateKey, SecurityUtils.RsaSigningHash.Sha256, buffer, signature), "Signature must be verified.");
		}

		[Test]
		public void RsaSignAndVerify2048Test()
		{
			var buffer = Encoding.ASCII.GetBytes("Hello world...");

			var privateKey = ReflectionUtils.GetTextResource(typeof(RsaTest).Assembly, "RaltaDor.IceNet.Test.Base.Security.rsa2048.xml");
			var signature = SecurityUtils.RsaCreateDigitalSignature(privateKey, SecurityUtils.RsaSigningHash.Sha256, buffer);
			
			OutputText.WriteLine("Signature = [{0}]", signature);

			var bResult = SecurityUtils.RsaVerifyDigitalSignature(privateKey, SecurityUtils.RsaSigningHash.Sha256, buffer, signature);

			Assert.IsTrue(bResult, "Signature must be verified.");

			// Verify using CSP for comparison
			bResult = RsaVerifyRsaOldCsp(privateKey, buffer, signature);
			Assert.IsTrue(bResult, "Signature must be verified by CSP verifier.");

			// Ensure that generated signatures are the same as when using CSP
			Assert.AreEqual(RsaSignRsaOldCsp(privateKey, buffer), signature, "Signature must be the same as CSP signature.");
		}

		private string RsaSignRsaOldCsp(string privateKeyXml, byte[] data)
		{
			using (var csp = new System.Security.Cryptography.RSACryptoServiceProvider())
			{
				var doc = new XmlDocument();
				doc.LoadXml(privateKeyXml);
				// FromXmlString receives the document element's OuterXml, so only that root
				// element of the resource text is used as the key.
				csp.FromXmlString(doc.DocumentElement.OuterXml);

				var signer = new System.Security.Cryptography.RSAPKCS1SignatureFormatter(csp);
				signer.SetHashAlgorithm("SHA256");

				// RSAPKCS1SignatureFormatter signs a precomputed hash, so the SHA-256 digest is
				// computed here first and must match the algorithm set on the signer.
				var hasher = new System.Security.Cryptography.SHA256CryptoServiceProvider();
				var bytes = hasher.ComputeHash(data);
	
				var signature = signer.CreateSignature(bytes);
				return Convert.ToBase64String(signature);
			}
		}

		private bool RsaVerifyRsaOldCsp(string privateKeyXml, byte[] data, string signature)
		{
			var hasher = new System.Security.Cryptography.SHA256CryptoServiceProvider();
			var hash = hasher.ComputeHash(data);

			// The signature arrives as Base64 text from the SDK, so it is decoded to raw bytes
			// before the deformatter compares it with the hash.
			var sigBytes = Convert.FromBase64String(signature);

			using (var csp = new System.Security.Cryptography.RSACryptoServiceProvider())
			{
				var doc = new XmlDocument();
				doc.LoadXml(privateKeyXml);
				csp.FromXmlString(doc.DocumentElement.OuterXml);

				var verifier = new System.Security.Cryptography.RSAPKCS1SignatureDeformatter(csp);
				verifier.SetHashAlgorithm("SHA256");
				return verifier.VerifySignature(hash, sigBytes);
			}
		}

		/// <summary>
		/// PadRight leaves the 14-character text unchanged for pad 0, and pads it with '*' to
		/// exactly 1024, 2000 or 5000 bytes otherwise; these lengths are all far larger than the
		/// 256-byte modulus of a 2048-bit key.
		/// </summary>
		[TestCase("Hello world...", 0)]
		[TestCase("Hello world...", 1024)]
		[TestCase("Hello world...", 2000)]
		[TestCase("Hello world...", 5000)]
		public void RsaEncryptAndDecrypt2048Test(string input, int pad)
		{
			input = input.PadRight(pad, '*');
			var buffer = Encoding.ASCII.GetBytes(input);
			
			OutputText.WriteLine("Original: {0} bytes", buffer.Length);

			var privateKey = ReflectionUtils.GetTextResource(typeof(RsaTest).Assembly, "RaltaDor.IceNet.Test.Base.Security.rsa2048.xml");

			var enc = SecurityUtils.RsaEncrypt(privateKey, buffer);
			OutputText.WriteLine("Encrypted: {0} bytes", enc.Length);

			var dec = SecurityUtils.RsaDecrypt(privateKey, enc);
			OutputText.WriteLine("Decrypted: {0} bytes", dec.Length);

			CollectionAssert.AreEqual(buffer, dec);
		}
	}
}
