/*
 * Declares a firmware upgrade call that takes a JSON token parameter and returns nothing.
 */
using Newtonsoft.Json.Linq;
namespace ValriNia.P700.Remoter
{
    public interface ICM720UpgradeFirmwareRemoter
    {
        void UpgradeFirmware(JToken param);
    }
}
