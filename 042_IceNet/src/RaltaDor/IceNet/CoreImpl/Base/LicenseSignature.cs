/*
 * Signs and verifies the Content element of a license XML document with RSA over SHA-1. Both sides
 * first reduce Content to a fresh document holding only its name and inner XML, then serialize it
 * with exclusive canonicalization, so signer and verifier work on identical bytes. Sign appends a
 * Signature element with Schema and Value children. Verify can first check an embedded Certificate
 * against the caller's key and then use the key that certificate carries for the license itself.
 * Failures are reported through ExceptionHelper.
 */
namespace RaltaDor.IceNet.CoreImpl.Base;
using System;
using System.IO;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Base.Basics;

public class LicenseSignature
{
    /// <summary>
    /// 指定されたXmlElement要素のハッシュ値を計算します。
    /// </summary>
    public static byte[] ComputeContentHash(XmlElement xeContent)
    {
        // 署名対象のXmlElement要素を、名前とInnerXml値だけを持つ職XmlDocument化する
        var xdContent = new XmlDocument();
        // Only the element name and inner XML are copied, so attributes on the original Content
        // element never affect the bytes.
        var xeXmfContent = xdContent.CreateElement(xeContent.Name);
        xeXmfContent.InnerXml = xeContent.InnerXml;
        xdContent.AppendChild(xeXmfContent);

        // 職XmlDocument化した署名対象XmlもcとをStreamにシリアライズしてハッシュ値を得る
        var xse = new System.Security.Cryptography.Xml.XmlDsigExcC14NTransform();
        xse.LoadInput(xdContent);
        var istream = (Stream)xse.GetOutput(typeof(Stream));
        // The result is the whole canonical byte stream of the copy, so its length varies with the
        // content.
        var aHash = new byte[istream.Length];
        istream.Read(aHash, 0, (int)istream.Length);
        istream.Close();

        return aHash;
    }

    /// <summary>
    /// 指定されたXmlDocument内のLicense.Contentに相当するXmlElement要素のハッシュ値を
    /// 指定された秘密鍵で署名し、そのXmlDocumentにXmlElement要素Signature.Valueを挿入して署名値を格納します。
    /// また、このXmlDocument内の署名値の検証に使用する署名コード体系を、
    /// 指定されたキーペア体系名を格納するXmlElement要素Signature.Schemaを挿入して格納します。
    /// </summary>
    /// <param name="keySchemaName">署名検証に使用するキーペア体系名称。</param>
    /// <param name="xmlKeyPair">XmlDocument化されたキーペアデータ。</param>
    /// <param name="xdLicense">署名対象のXmlElement要素を含むXmlDocumentオブジェクト。</param>
    public void Sign(string keySchemaName, string xmlKeyPair, XmlDocument xdLicense)
    {
        var xeDocument = xdLicense.DocumentElement;
        // Content must be a direct child of the document element, whatever that element's name.
        var xeContent = xeDocument["Content"];

        // 署名対象のXmlElement要素からハッシュ値を得る
        var aHash = LicenseSignature.ComputeContentHash(xeContent);

        // ハッシュ値を秘密鍵で署名
        string strSign = string.Empty;
        strSign = SecurityUtils.RsaSignature(xmlKeyPair, SecurityUtils.RsaSigningHash.Sha1, aHash);

        // 署名コードを格納するXmlElementを生成し、XmlDocumentに格納
        var xeSignature = xdLicense.CreateElement("Signature");
        // Signature goes after Content and outside it, so adding it leaves the signed bytes
        // unchanged. A second Sign call appends a second Signature element.
        xeDocument.AppendChild(xeSignature);

        // 署名スキーマ名を格納するXmlElementを生成し、XmlDocumentに格納
        var xeSignatureSchema = xdLicense.CreateElement("Schema");
        xeSignature.AppendChild(xeSignatureSchema);
        xeSignatureSchema.InnerText = keySchemaName;

        // 署名コードを格納するXmlElementを生成し、XmlDocumentに格納
        var xeSignValue = xdLicense.CreateElement("Value");
        xeSignature.AppendChild(xeSignValue);
        xeSignValue.InnerText = strSign;
    }

    /// <summary>
    /// 指定されたXmlDocument内のライセンス署名値（Signature/Value）を検証するキーペア体系名称。
    /// </summary>
    /// <param name="xdLicense">署名値を含むライセンスデータXmlDocumentオブジェクト。</param>
    public string GetSignatureSchema(XmlDocument xdLicense)
    {
        // With a Certificate present, the schema is read from
        // Signature/Certificate/Signature/Schema; otherwise it is read from Signature/Schema under
        // the root. An absent element gives an empty string.
        var xeDocumentChild = (XmlElement)xdLicense.DocumentElement.SelectSingleNode("Signature/Certificate")
            ?? xdLicense.DocumentElement;
        var xeSignatureSchema = (XmlElement)xeDocumentChild.SelectSingleNode("Signature/Schema");
        if (xeSignatureSchema == null) return "";
        return xeSignatureSchema.InnerText;
    }

    /// <summary>
    /// 指定されたXmlDocument内のLicense/Content要素が署名された内容であり、署名値の検証が成功したことを確認します。
    /// 指定されたXmlDocument内に署名定義Certficateがあれば署名定義を使用し、なければ指定された公開鍵でXmlDocument内の署名値を検証します。
    /// これに失敗すると例外を発生させます。
    /// </summary>
    public void Verify(XmlDocument xdLicense, string publicKey64)
    {
        // 署名定義Certificateがあれば署名定義からライセンスの公開鍵を取得する
        var xeLicenseCertificateContent = (XmlElement)xdLicense.DocumentElement.SelectSingleNode("Signature/Certificate");
        // With a Certificate present, the caller's key vouches for the certificate, and the
        // certificate's key then checks the license.
        if (xeLicenseCertificateContent != null)
        {
            // Certificateから署名対象情報Contentと署名値Signature/Valueを取得する
            var xeLicenseCertificate_Content = (XmlElement)xeLicenseCertificateContent.SelectSingleNode("Content");
            var xeLicenseCertificate_SignatureValue = (XmlElement)xeLicenseCertificateContent.SelectSingleNode("Signature/Value");
            if (xeLicenseCertificate_Content == null) ExceptionHelper.ThrowLicenseError1101(null, "署名情報（Certficate/Content）がありません。");
            if (xeLicenseCertificate_SignatureValue == null) ExceptionHelper.ThrowLicenseError1101(null, "署名情報（Certficate/Signature）がありません。");

            // 証明書対象情報のハッシュ値を得る
            var aHashCertificateContent = LicenseSignature.ComputeContentHash(xeLicenseCertificate_Content);

            // 署名値をCertificateで定義された公開鍵、署名スキーマで検証します
            var isVerifyedSignature = SecurityUtils.RsaVerify(Encoding.ASCII.GetString(Convert.FromBase64String(publicKey64)),
                SecurityUtils.RsaSigningHash.Sha1, aHashCertificateContent, xeLicenseCertificate_SignatureValue.InnerText);
            if (isVerifyedSignature == false)
                ExceptionHelper.ThrowLicenseError1104(null);

            // ライセンスの公開鍵をCertificateから取得
            var xeLicenseKey = (XmlElement)xeLicenseCertificateContent.SelectSingleNode("Content/Key");
            if (xeLicenseKey == null) ExceptionHelper.ThrowLicenseError1101(null, "署名情報（Certficate/Content/Key）がありません。");
            // From here the license is checked with the certificate's Key, which must be Base64 of
            // the key text just as publicKey64 is.
            publicKey64 = xeLicenseKey.InnerText;
        }

        // XmlDocument化したライセンスからXmlElement要素Signature/Contentを取得します
        var xeLicenseContent = (XmlElement)xdLicense.SelectSingleNode("/License/Content");
        // SelectSingleNode takes the first Signature/Value, so only the first of several Signature
        // elements counts.
        var xeLicenseSignatureValue = (XmlElement)xdLicense.SelectSingleNode("/License/Signature/Value");
        if (xeLicenseContent == null) ExceptionHelper.ThrowLicenseError1101(null, "ライセンス情報がありません。");
        if (xeLicenseSignatureValue == null) ExceptionHelper.ThrowLicenseError1101(null, "署名情報（Signature）がありません。");

        // 署名対象のXmlElement要素からハッシュ値を得る
        var aHashLicenseContent = LicenseSignature.ComputeContentHash(xeLicenseContent);

        // ハッシュ値コンテンツの検証
        SecurityUtils.Sha1Compute(aHashLicenseContent);

        // XmlElement要素SignatureのValueがBase64エンコードされた文字列かどうかを確認する
        try
        {
            // Malformed Base64 in the signature value becomes error 1104 here instead of a
            // FormatException from the check below.
            var _ = Convert.FromBase64String(xeLicenseSignatureValue.InnerText);
        }
        catch
        {
            ExceptionHelper.ThrowLicenseError1104(null);
        }

        // 取得したハッシュ値で署名値を検証します
        var isVerifyedLicenseSignature = SecurityUtils.RsaVerify(Encoding.ASCII.GetString(Convert.FromBase64String(publicKey64)),
            SecurityUtils.RsaSigningHash.Sha1, aHashLicenseContent, xeLicenseSignatureValue.InnerText);
        if (isVerifyedLicenseSignature == false)
            ExceptionHelper.ThrowLicenseError1104(null);
    }
}
