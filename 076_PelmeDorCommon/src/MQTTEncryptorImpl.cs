/*
 * A DES encryptor registered in the application configuration under the name MQTT.Encryptor.
 */
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.Encryption.DES;

namespace PelmeDor.Common
{

    [AppConfig(Name = "MQTT.Encryptor")]
    public class MQTTEncryptorImpl : DESEncryptor
    {
    }

}
