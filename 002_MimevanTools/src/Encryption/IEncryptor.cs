/*
 * String encryption contract in which both directions take the text and a password.
 */
namespace Mimevan.Tools.Encryption
{
    public interface IEncryptor
    {
        string Encrypt(string plaintext, string password);

        string Decrypt(string ciphertext, string password);
    }
}
