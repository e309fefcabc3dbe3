/*
 * Declares one BetchUpgradeFirmware call that takes a JSON parameter and returns nothing.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using ValriNia.Common.TATK;

namespace ValriNia.P700.Remoter
{
    public interface IBetchUpgradeFirmwareRemoter
    {
        void BetchUpgradeFirmware(JToken param);
    }
}
