using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Encryption;
using Mimevan.Tools.Encryption.DES;
using Mimevan.Tools.Iocp;
using Mimevan.Tools.Iocp.Local;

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
