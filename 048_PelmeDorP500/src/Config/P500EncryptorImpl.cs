using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Encryption;
using Mimevan.Tools.Encryption.DES;

namespace PelmeDor.P500.Config {
    /// <summary>
    /// <para>加密器</para>
    /// </summary>
    [AppConfig(
        Name = "Encryptor",
        Type = typeof(IEncryptor)
    )]
    public class P500EncryptorImpl : DESEncryptor
    {
    }
}
