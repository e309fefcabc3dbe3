/*
 * Declares GetFileInfo, which takes an upgrade file path and returns JSON info.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Actuator
{
    public interface IUpgradeFirmwareFileService
    {
        JToken GetFileInfo(string param);
    }
}
