using System;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace MelroVel.Component
{
    /// <summary>
    /// Signs and verifies whole XML documents with enveloped XML-DSig using a single RSA key.
    /// </summary>
    public class XMLSigner
    {
        RSA _rsaKey;

        public XMLSigner(RSA key)
        {
            _rsaKey = key;
        }

        public XmlDocument SignXmlFile(XmlDocument xmlDoc)
        {

            SignedXml signedXml = new SignedXml(xmlDoc)
            {
                SigningKey = _rsaKey
            };

            //reference the entire document for signing
            Reference reference = new Reference("");

            //add enveloped signature transformation so the signature element itself is excluded from the digest
            XmlDsigEnvelopedSignatureTransform env = new XmlDsigEnvelopedSignatureTransform();
            reference.AddTransform(env);

            //add refernece to document
            signedXml.SignedInfo.AddReference(reference);

            //add key to signature
            KeyInfo keyInfo = new KeyInfo();
            // The public key is embedded in the signature's key info.
            keyInfo.AddClause(new RSAKeyValue(_rsaKey));
            signedXml.KeyInfo = keyInfo;

            //compute signature
            signedXml.ComputeSignature();

            //extract xml signature and add it to the file in progress
            XmlElement xmlSignature = signedXml.GetXml();
            // The input document is left unmodified; the signature is appended to a copy.
            XmlDocument xmlDocRes = (XmlDocument)xmlDoc.Clone();
            xmlDocRes.DocumentElement.AppendChild(xmlDocRes.ImportNode(xmlSignature, true));

            //Rrwrite document without XML definition, by removing it from document (if it exists)
            if (xmlDocRes.FirstChild is XmlDeclaration)
            {
                xmlDocRes.RemoveChild(xmlDocRes.FirstChild);
            }

            return xmlDocRes;
        }

        /// <summary>
        /// Any failure, including a missing Signature element, yields false.
        /// </summary>
        public bool VerifySignedXml(XmlDocument signedXmlDoc)
        {
            try
            {
                XmlDocument unsignedXml = VerifyAndGetSignedConent(signedXmlDoc);
                return true;
            }
            catch (Exception ex)
            { }

            return false;
        }

        public XmlDocument VerifyAndGetSignedConent(XmlDocument signedXmlDoc)
        {
            //Load signed xml content
            SignedXml sx = new SignedXml(signedXmlDoc);
            // Looks only at the first element named Signature, matched by tag name and not by
            // namespace.
            XmlNodeList nodeList = signedXmlDoc.GetElementsByTagName("Signature");
            sx.LoadXml((XmlElement)nodeList[0]);

            //Verify signature against the configured key, not a key embedded in the document
            bool signatureValid = _rsaKey != null && sx.CheckSignature(_rsaKey);
            if (!signatureValid)
                throw new Exception("XML Signature invalid");

            //Extract signed content by removing signature node from tree
            XmlDocument unsignedDoc = (XmlDocument)signedXmlDoc.Clone();
            XmlNodeList l = unsignedDoc.GetElementsByTagName("Signature");
            // RemoveChild only succeeds when Signature is a direct child of the root, as
            // SignXmlFile places it.
            unsignedDoc.DocumentElement.RemoveChild((XmlElement)l[0]);

            return unsignedDoc;
        }
    }
}
