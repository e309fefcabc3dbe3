using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Encryption;
using Mimevan.Tools.Encryption.DES;

namespace PelmeDor.P700.Config
{
    /// <summary>
    /// 加密器实现
    /// </summary>
    [AppConfig(Name = "Encryptor", Type = typeof(IEncryptor))]
    public class P700EncryptorImpl : DESEncryptor, Mimevan.Tools.Encryption.IEncryptor
    {
    }
}
