/*
 * Converts RSA keys between BouncyCastle key objects and the RSAKeyValue XML layout that .NET uses
 * (Base64 big-endian Modulus, Exponent, P, Q, DP, DQ, InverseQ, D), and builds ready-initialised
 * signers and ciphers from such XML. Key generation and public-key extraction both go through
 * WriteKeyXml, and the two readers are its inverses. CreateSigner and CreateCipher pick an
 * algorithm name, then choose ReadPrivateKey or ReadPublicKey by direction. The class keeps no
 * state, so calls can come in any order.
 */
using System;
using System.IO;
using System.Xml;
using RaltaDor.IceNet.Base.Basics;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

public static class RsaXmlKeyHelper
{
    /// <summary>
    /// Maps the hash and padding pair to a BouncyCastle SignerUtilities algorithm name. Only four
    /// pairs match, and any other value leaves rsaAlgorithm null after the qwqhkm.gpnvzf call.
    /// </summary>
    public static string GetSigningAlgorithm(SecurityUtils.RsaSigningHash signingHash, SecurityUtils.PaddingScheme padding)
    {
        string rsaAlgorithm = null;
        if (signingHash == SecurityUtils.RsaSigningHash.Sha1)
        {
            if (padding == SecurityUtils.PaddingScheme.Pkcs1)
            {
                rsaAlgorithm = "SHA1withRSA";
            }
            else if (padding == SecurityUtils.PaddingScheme.OaepSha256)
            {
                // In BouncyCastle the "andMGF1" names resolve to RSASSA-PSS signers using MGF1, so
                // OaepSha256 selects PSS here, not OAEP.
                rsaAlgorithm = "SHA1withRSAandMGF1";
            }
            else
            {
                qwqhkm.gpnvzf(null, "Invalid RsaPadding value.");
            }
        }
        else if (signingHash == SecurityUtils.RsaSigningHash.Sha256)
        {
            if (padding == SecurityUtils.PaddingScheme.Pkcs1)
            {
                rsaAlgorithm = "SHA256withRSA";
            }
            else if (padding == SecurityUtils.PaddingScheme.OaepSha256)
            {
                rsaAlgorithm = "SHA256withRSAandMGF1";
            }
            else
            {
                qwqhkm.gpnvzf(null, "Invalid RsaPadding value.");
            }
        }
        else
        {
            qwqhkm.gpnvzf(null, "Invalid RsaSigningHash value.");
        }
        return rsaAlgorithm;
    }

    public static string GetEncryptionAlgorithm()
    {
        // PKCS#1 v1.5 encryption of a single block; ECB only fills the transformation format.
        // Plaintext can be at most the modulus length minus 11 bytes, e.g. 256 − 11 = 245 bytes
        // for a 2048-bit key.
        return "RSA/ECB/PKCS1Padding";
    }

    /// <summary>
    /// keySize is the modulus length in bits, e.g. 2048. The result holds all eight elements, so it
    /// is the private key pair XML that the readers below accept.
    /// </summary>
    public static string GenerateKeyPairXml(int keySize)
    {
        RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
        generator.Init(new KeyGenerationParameters(new Org.BouncyCastle.Security.SecureRandom(), keySize));
        AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();
        // The cast works because RsaKeyPairGenerator produces CRT private parameters, which carry
        // both the public values and the private ones.
        return WriteKeyXml((RsaPrivateCrtKeyParameters)pair.Private, true);
    }

    /// <summary>
    /// The input must be a full private key pair, since ReadPrivateKey requires every CRT element.
    /// XML holding only Modulus and Exponent is reported as missing &lt;P&gt;. The output has just
    /// Modulus and Exponent.
    /// </summary>
    public static string GetPublicKeyXml(string xmlRsaKeyPair)
    {
        RsaPrivateCrtKeyParameters key = ReadPrivateKey(xmlRsaKeyPair);
        return WriteKeyXml(key, false);
    }

    /// <summary>
    /// Signing (isForSigning true) needs the full private key XML. Verification reads only Modulus
    /// and Exponent, so either the public XML or the full pair XML works.
    /// </summary>
    public static ISigner CreateSigner(string xmlRsaKey, SecurityUtils.RsaSigningHash signingHash, SecurityUtils.PaddingScheme padding, bool isForSigning)
    {
        ISigner signer = SignerUtilities.GetSigner(GetSigningAlgorithm(signingHash, padding));
        if (isForSigning)
        {
            RsaPrivateCrtKeyParameters key = ReadPrivateKey(xmlRsaKey);
            signer.Init(isForSigning, key);
        }
        else
        {
            RsaKeyParameters key = ReadPublicKey(xmlRsaKey);
            signer.Init(isForSigning, key);
        }
        return signer;
    }

    /// <summary>
    /// Encryption uses the public half and decryption the private half. The returned cipher is
    /// initialised but has processed no data yet.
    /// </summary>
    public static IBufferedCipher CreateCipher(string xmlRsaKey, bool isForEncrypting)
    {
        IBufferedCipher cipher = CipherUtilities.GetCipher(GetEncryptionAlgorithm());
        if (isForEncrypting)
        {
            RsaKeyParameters key = ReadPublicKey(xmlRsaKey);
            cipher.Init(isForEncrypting, key);
        }
        else
        {
            RsaPrivateCrtKeyParameters key = ReadPrivateKey(xmlRsaKey);
            cipher.Init(isForEncrypting, key);
        }
        return cipher;
    }

    /// <summary>
    /// Parses the full RSAKeyValue layout. Each recognised child overwrites its variable, so a
    /// repeated element keeps its last value. Any other element name, nested ones included, causes
    /// the gpnvzj exception to be thrown.
    /// </summary>
    public static RsaPrivateCrtKeyParameters ReadPrivateKey(string xmlString)
    {
        BigInteger modulus = null;
        BigInteger exponent = null;
        BigInteger p = null;
        BigInteger q = null;
        BigInteger dp = null;
        BigInteger dq = null;
        BigInteger inverseQ = null;
        BigInteger d = null;
        using (XmlReader reader = XmlReader.Create(new StringReader(xmlString)))
        {
            // IsStartElement first moves past the XML declaration and whitespace, so output from
            // WriteKeyXml, which starts with a declaration, passes this check.
            if (!reader.IsStartElement("RSAKeyValue"))
            {
                qwqhkm.gpnvzk(null, "XML error reading RSA private key: RSAKeyValue root element not found.");
            }
            // ReadSubtree limits the loop to the root's descendants, so content after
            // </RSAKeyValue> is never visited.
            using (XmlReader subtree = reader.ReadSubtree())
            {
                subtree.Read(); // Read "<RSAKeyValue>"

                // ReadString consumes an element's text and leaves the reader on its end tag, so
                // the next Read moves on to the following sibling.
                while (subtree.Read())
                {
                    if (subtree.IsStartElement())
                    {
                        switch (subtree.Name)
                        {
                            case "Modulus":
                                // Sign 1 forces a positive value. Without it, a leading byte of
                                // 0x80 would be read as a negative two's-complement number instead
                                // of 128.
                                modulus = new BigInteger(1, Convert.FromBase64String(subtree.ReadString()));
                                break;
                            case "Exponent":
                                exponent = new BigInteger(1, Convert.FromBase64String(subtree.ReadString()));
                                break;
                            case "P":
                                p = new BigInteger(1, Convert.FromBase64String(subtree.ReadString()));
                                break;
                            case "Q":
                                q = new BigInteger(1, Convert.FromBase64String(subtree.ReadString()));
                                break;
                            case "DP":
                                dp = new BigInteger(1, Convert.FromBase64String(subtree.ReadString()));
                                break;
                            case "DQ":
                                dq = new BigInteger(1, Convert.FromBase64String(subtree.ReadString()));
                                break;
                            case "InverseQ":
                                inverseQ = new BigInteger(1, Convert.FromBase64String(subtree.ReadString()));
                                break;
                            case "D":
                                d = new BigInteger(1, Convert.FromBase64String(subtree.ReadString()));
                                break;
                            default:
                                throw qwqhkm.gpnvzj(null, "XML error reading RSA private key: Unexpected element [" + subtree.Name + "].");
                        }
                    }
                }
            }
        }
        // The eight checks run in a fixed order, so when several elements are missing the message
        // names the first one, starting with Modulus.
        CheckPrivateKeyElement(modulus, "Modulus");
        CheckPrivateKeyElement(exponent, "Exponent");
        CheckPrivateKeyElement(p, "P");
        CheckPrivateKeyElement(q, "Q");
        CheckPrivateKeyElement(dp, "DP");
        CheckPrivateKeyElement(dq, "DQ");
        CheckPrivateKeyElement(inverseQ, "InverseQ");
        CheckPrivateKeyElement(d, "D");
        // The constructor's order is modulus, public exponent, private exponent, then the CRT
        // values. The XML "Exponent" is the public exponent and "D" the private one.
        return new RsaPrivateCrtKeyParameters(modulus, exponent, d, p, q, dp, dq, inverseQ);
    }

    private static void CheckPrivateKeyElement(BigInteger value, string elementName)
    {
        if (value == null)
        {
            qwqhkm.gpnvzk(null, "XML error reading RSA private key: Missing element <" + elementName + ">.");
        }
    }

    /// <summary>
    /// Accepts either public-only XML or a full key pair. Private elements are skipped, but names
    /// outside the eight known ones still cause the gpnvzj exception to be thrown.
    /// </summary>
    public static RsaKeyParameters ReadPublicKey(string xmlString)
    {
        BigInteger modulus = null;
        BigInteger exponent = null;
        using (XmlReader reader = XmlReader.Create(new StringReader(xmlString)))
        {
            if (!reader.IsStartElement("RSAKeyValue"))
            {
                qwqhkm.gpnvzk(null, "XML error reading RSA public key: RSAKeyValue root element not found.");
            }
            using (XmlReader subtree = reader.ReadSubtree())
            {
                subtree.Read(); // Read "<RSAKeyValue>"

                while (subtree.Read())
                {
                    if (subtree.IsStartElement())
                    {
                        switch (subtree.Name)
                        {
                            case "Modulus":
                                modulus = new BigInteger(1, Convert.FromBase64String(subtree.ReadString()));
                                break;
                            case "Exponent":
                                exponent = new BigInteger(1, Convert.FromBase64String(subtree.ReadString()));
                                break;
                            case "P":
                            case "Q":
                            case "DP":
                            case "DQ":
                            case "D":
                            case "InverseQ":
                                break;
                            default:
                                throw qwqhkm.gpnvzj(null, "XML error reading RSA public key: Unexpected element [" + subtree.Name + "].");
                        }
                    }
                }
            }
        }
        CheckPublicKeyElement(modulus, "Modulus");
        CheckPublicKeyElement(exponent, "Exponent");

        // The false argument marks these as public parameters, which suits verification and
        // encryption.
        return new RsaKeyParameters(false, modulus, exponent);
    }

    private static void CheckPublicKeyElement(BigInteger value, string elementName)
    {
        if (value == null)
        {
            qwqhkm.gpnvzk(null, "XML error reading RSA public key: Missing element <" + elementName + ">.");
        }
    }

    /// <summary>
    /// With includePrivateParts false only Modulus and Exponent are written, which gives the public
    /// key. The element order matches what ReadPrivateKey expects, but the readers accept any
    /// order.
    /// </summary>
    public static string WriteKeyXml(RsaPrivateCrtKeyParameters key, bool includePrivateParts)
    {
        XmlDocument document = new XmlDocument();
        document.AppendChild(document.CreateXmlDeclaration("1.0", null, null));
        XmlElement rootNode = (XmlElement)document.AppendChild(document.CreateElement("RSAKeyValue"));

        XmlElement modulusNode = (XmlElement)rootNode.AppendChild(document.CreateElement("Modulus"));
        // ToByteArrayUnsigned drops the sign byte that a positive value with a high top bit would
        // otherwise carry, matching the unsigned parse in the readers.
        modulusNode.InnerText = Convert.ToBase64String(key.Modulus.ToByteArrayUnsigned());
        XmlElement exponentNode = (XmlElement)rootNode.AppendChild(document.CreateElement("Exponent"));
        exponentNode.InnerText = Convert.ToBase64String(key.PublicExponent.ToByteArrayUnsigned());
        if (includePrivateParts)
        {
            XmlElement pNode = (XmlElement)rootNode.AppendChild(document.CreateElement("P"));
            pNode.InnerText = Convert.ToBase64String(key.P.ToByteArrayUnsigned());
            XmlElement qNode = (XmlElement)rootNode.AppendChild(document.CreateElement("Q"));
            qNode.InnerText = Convert.ToBase64String(key.Q.ToByteArrayUnsigned());
            XmlElement dPNode = (XmlElement)rootNode.AppendChild(document.CreateElement("DP"));
            dPNode.InnerText = Convert.ToBase64String(key.DP.ToByteArrayUnsigned());
            XmlElement dQNode = (XmlElement)rootNode.AppendChild(document.CreateElement("DQ"));
            dQNode.InnerText = Convert.ToBase64String(key.DQ.ToByteArrayUnsigned());
            XmlElement inverseQNode = (XmlElement)rootNode.AppendChild(document.CreateElement("InverseQ"));
            inverseQNode.InnerText = Convert.ToBase64String(key.QInv.ToByteArrayUnsigned());
            XmlElement dNode = (XmlElement)rootNode.AppendChild(document.CreateElement("D"));
            // BouncyCastle's Exponent on private parameters is the private exponent, so it is
            // written as D. The public exponent comes from PublicExponent above.
            dNode.InnerText = Convert.ToBase64String(key.Exponent.ToByteArrayUnsigned());
        }
        // OuterXml puts the declaration and the root on a single line without indentation.
        return document.OuterXml;
    }
}
