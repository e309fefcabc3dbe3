using Newtonsoft.Json.Linq;

using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Remoter
{
    /// <summary>
    /// Routes the reset and restart of a CI610 over SNMP; the parameter is the device's IP address.
    /// </summary>
    [AppController("/Remoter/TSNMP/CI610")]
    public class CI610TSNMPRemoterController
    {
        [AppResource("CI610TSNMPResetRemoter")]
        public ICI610TSNMPResetRemoter ResetRemoter;

        [AppResource("CI610TSNMPRestartRemoter")]
        public ICI610TSNMPRestartRemoter RestartRemoter;

        [AppUri("ResetDevice")]
        public void ResetDevice([AppParameter]string param)
        {
            ResetRemoter.ResetDevice(param);
        }

        [AppUri("RestartDevice")]
        public void RestartDevice([AppParameter]string param)
        {
            RestartRemoter.RestartDevice(param);
        }
    }

    /// <summary>
    /// Routes the time synchronisation of a CI610 over SNMP; the parameter is the device's IP address.
    /// </summary>
    [AppController("/Remoter/TSNMP/NTP/CI610")]
    public class CI610TSNMPNTPARemoterController
    {
        [AppResource("CI610TSNMPNTPARemoter")]
        public ICI610TSNMPNTPARemoter NTPRemoter;

        [AppUri("Startup")]
        public long Startup([AppParameter]string param)
        {
            return NTPRemoter.Startup(param);
        }
    }

    /// <summary>
    /// Routes the firmware upgrade of one CI610; shares /Remoter/CI610 with the device's other controllers.
    /// </summary>
    [AppController("/Remoter/CI610")]
    public class CI610UpgradeFirmwareRemoterController
    {
        [AppResource("CI610UpgradeFirmwareRemoter")]
        public ICI610UpgradeFirmwareRemoter UpgradeFirmwareRemoter;

        [AppUri("UpgradeFirmware")]
        public void UpgradeFirmware([AppParameter]JToken param)
        {
            UpgradeFirmwareRemoter.UpgradeFirmware(param);
        }
    }

    /// <summary>
    /// Routes the reset and restart of a PU620 over SNMP; the parameter is the device's IP address.
    /// </summary>
    [AppController("/Remoter/TSNMP/PU620")]
    public class PU620TSNMPRemoterController
    {
        [AppResource("PU620TSNMPResetRemoter")]
        public IPU620TSNMPResetRemoter ResetRemoter;

        [AppResource("PU620TSNMPRestartRemoter")]
        public IPU620TSNMPRestartRemoter RestartRemoter;

        [AppUri("ResetDevice")]
        public void ResetDevice([AppParameter]string param)
        {
            ResetRemoter.ResetDevice(param);
        }

        [AppUri("RestartDevice")]
        public void RestartDevice([AppParameter]string param)
        {
            RestartRemoter.RestartDevice(param);
        }
    }

    /// <summary>
    /// Routes the time synchronisation of a PU620 over SNMP; the parameter is the device's IP address.
    /// </summary>
    [AppController("/Remoter/TSNMP/NTP/PU620")]
    public class PU620TSNMPNTPARemoterController
    {
        [AppResource("PU620TSNMPNTPARemoter")]
        public IPU620TSNMPNTPARemoter NTPRemoter;

        [AppUri("Startup")]
        public long Startup([AppParameter]string param)
        {
            return NTPRemoter.Startup(param);
        }
    }

    /// <summary>
    /// Routes the firmware upgrade of one PU620; shares /Remoter/PU620 with the device's other controllers.
    /// </summary>
    [AppController("/Remoter/PU620")]
    public class PU620UpgradeFirmwareRemoterController
    {
        [AppResource("PU620UpgradeFirmwareRemoter")]
        public IPU620UpgradeFirmwareRemoter UpgradeFirmwareRemoter;

        [AppUri("UpgradeFirmware")]
        public void UpgradeFirmware([AppParameter]JToken param)
        {
            UpgradeFirmwareRemoter.UpgradeFirmware(param);
        }
    }

    /// <summary>
    /// Routes the reset and restart of a PU730 over SNMP; the parameter is the device's IP address.
    /// </summary>
    [AppController("/Remoter/TSNMP/PU730")]
    public class PU730TSNMPRemoterController
    {
        [AppResource("PU730TSNMPResetRemoter")]
        public IPU730TSNMPResetRemoter ResetRemoter;

        [AppResource("PU730TSNMPRestartRemoter")]
        public IPU730TSNMPRestartRemoter RestartRemoter;

        [AppUri("ResetDevice")]
        public void ResetDevice([AppParameter]string param)
        {
            ResetRemoter.ResetDevice(param);
        }

        [AppUri("RestartDevice")]
        public void RestartDevice([AppParameter]string param)
        {
            RestartRemoter.RestartDevice(param);
        }
    }

    /// <summary>
    /// Routes the time synchronisation of a PU730 over SNMP; the parameter is the device's IP address.
    /// </summary>
    [AppController("/Remoter/TSNMP/NTP/PU730")]
    public class PU730TSNMPNTPARemoterController
    {
        [AppResource("PU730TSNMPNTPARemoter")]
        public IPU730TSNMPNTPARemoter NTPRemoter;

        [AppUri("Startup")]
        public long Startup([AppParameter]string param)
        {
            return NTPRemoter.Startup(param);
        }
    }

    /// <summary>
    /// Routes the firmware upgrade of one PU730; shares /Remoter/PU730 with the device's other controllers.
    /// </summary>
    [AppController("/Remoter/PU730")]
    public class PU730UpgradeFirmwareRemoterController
    {
        [AppResource("PU730UpgradeFirmwareRemoter")]
        public IPU730UpgradeFirmwareRemoter UpgradeFirmwareRemoter;

        [AppUri("UpgradeFirmware")]
        public void UpgradeFirmware([AppParameter]JToken param)
        {
            UpgradeFirmwareRemoter.UpgradeFirmware(param);
        }
    }

}
