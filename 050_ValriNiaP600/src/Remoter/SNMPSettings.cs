using System.Configuration;

namespace ValriNia.P600.Remoter
{
    /// <summary>
    /// SNMP设置: the community sent to the P600 devices, from the setting "SNMPCommunity" in ValriNia.exe.config
    /// </summary>
    public static class SNMPSettings
    {
        public static readonly string Community = ConfigurationManager.OpenExeConfiguration(typeof(ValriNia.Program).Assembly.Location).AppSettings.Settings["SNMPCommunity"].Value;
    }
}
