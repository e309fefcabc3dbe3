using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using ValriNia.Common.ATK;
using ValriNia.Common.Bus;
using ValriNia.Common.TATK;
using ValriNia.Local;

namespace ValriNia.P700.Remoter
{
    public interface ICM720BetchUpgradeFirmwareRemoter
    {
        void BetchUpgradeFirmware(JToken param);
    }
}
