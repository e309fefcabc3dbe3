/*
 * Declares the same single BetchUpgradeFirmware call, under the ICM720 interface.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using ValriNia.Common.TATK;

namespace ValriNia.P700.Remoter
{
    public interface ICM720BetchUpgradeFirmwareRemoter
    {
        void BetchUpgradeFirmware(JToken param);
    }
}
