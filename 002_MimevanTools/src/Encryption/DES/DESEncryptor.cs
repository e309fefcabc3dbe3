/*
 * Encrypts UTF-8 text with DES and returns Base64, and Decrypt reverses this. Every call builds a
 * fresh provider from the password and disposes it together with its transform. Both directions
 * derive the key in Create, so a ciphertext decrypts with any password whose first 8 UTF-8 bytes
 * match the one used to encrypt it.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Mimevan.Tools.Encryption.DES
{
    /// <summary>
    /// DES text encryption (CBC, PKCS7): the key and IV are the password's first 8 UTF-8 bytes (zero-padded);
    /// Encrypt returns Base64, Decrypt takes it back.
    /// </summary>
    public class DESEncryptor : IEncryptor
    {
        public string Encrypt(string plaintext, string password)
        {
            using (DESCryptoServiceProvider des = Create(password))
            using (ICryptoTransform transform = des.CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(plaintext);
                // PKCS7 always adds padding: 5 bytes of text give one 8-byte block (12 Base64
                // characters), and 8 bytes give two blocks (24 characters).
                return System.Convert.ToBase64String(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public string Decrypt(string ciphertext, string password)
        {
            using (DESCryptoServiceProvider des = Create(password))
            using (ICryptoTransform transform = des.CreateDecryptor())
            {
                // Bad Base64 throws FormatException. A wrong password typically fails the padding
                // check with CryptographicException.
                byte[] data = System.Convert.FromBase64String(ciphertext);
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static DESCryptoServiceProvider Create(string password)
        {
            byte[] key = new byte[8];
            byte[] bytes = Encoding.UTF8.GetBytes(password ?? "");
            // A 10-byte password keeps bytes 0 to 7. A 5-byte password fills bytes 0 to 4 and
            // leaves bytes 5 to 7 zero. A multi-byte character crossing byte 8 contributes only
            // its leading bytes.
            Array.Copy(bytes, key, Math.Min(bytes.Length, key.Length));
            return new DESCryptoServiceProvider { Key = key, IV = key, Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7 };
        }
    }
}
