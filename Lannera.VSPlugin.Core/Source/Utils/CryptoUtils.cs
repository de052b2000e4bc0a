/*
 * Hashing and signature helpers: MD5 and SHA-1 digests written as lowercase hex, and an RSA
 * signature check against a public key embedded in the assembly as a PEM resource.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using System.Linq;

namespace Lannera.VSPlugin.Core.Source.Utils
{
    internal static class CryptoUtils
    {
        public static string MD5Hash(string text)
        {
            // The digest is read back from md5.Hash after ComputeHash; MD5 yields 16 bytes, so the
            // result is 32 hex characters.
            var md5 = new MD5CryptoServiceProvider();
            md5.ComputeHash(Encoding.ASCII.GetBytes(text));

            //get hash result after compute it
            byte[] result = md5.Hash;

            var strBuilder = new StringBuilder();
            for (int i = 0; i < result.Length; i++)
            {
                //change it into 2 hexadecimal digits
                //for each byte
                strBuilder.Append(result[i].ToString("x2"));
            }
            return strBuilder.ToString();
        }

        /// <summary>
        /// Returns true only when the signature is a valid SHA1-with-RSA signature over the UTF-8
        /// bytes of data; a signature string that is not valid Base64 makes
        /// Convert.FromBase64String throw FormatException rather than return false.
        /// </summary>
        internal static bool VerifyBase64Signature(string data, string base64EncodedSignature)
        {
            const string manifestResourceName = "Lannera.VSPlugin.Core.Resources.publickey.pem";
            var publicKey = ReadAsymmetricKeyParameter(manifestResourceName);

            // Create a signer that can do SHA1 with RSA
            var signer = SignerUtilities.GetSigner("SHA1WithRSA");      
           

            signer.Init(false, publicKey);

            var rawData = System.Text.Encoding.UTF8.GetBytes(data);
            signer.BlockUpdate(rawData, 0, rawData.Length);

            var isVerified = signer.VerifySignature(Convert.FromBase64String(base64EncodedSignature));

            return isVerified;
        }

        /// <summary>
        /// The argument is a manifest resource name, not a file path, and the first PEM object read
        /// from it is cast to AsymmetricKeyParameter.
        /// </summary>
        private static AsymmetricKeyParameter ReadAsymmetricKeyParameter(string pemFilename)
        {
            var assembly = Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream(pemFilename);
            var fileStream = new StreamReader(stream);

            var pemReader = new PemReader(fileStream);
            var key = (AsymmetricKeyParameter)pemReader.ReadObject();
            return key;
        }
    

        /// <summary>
        /// UTF-8 input and a 20-byte digest, so the result is 40 lowercase hex characters.
        /// </summary>
        internal static string SHA1Hash(string input)
        {
            var data = new SHA1Managed().ComputeHash(Encoding.UTF8.GetBytes(input));
            return string.Join("", data.Select(b => b.ToString("x2")).ToArray());
        }
    }
}
