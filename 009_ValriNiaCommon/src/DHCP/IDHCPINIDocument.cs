using Mimevan.Tools.IO.INI;

namespace ValriNia.Common.DHCP
{
    /// <summary>
    /// The DHCP server's configuration file (OpenDHCPServer.ini) as an INI document.
    /// </summary>
    public interface IDHCPINIDocument : IINIDocument
    {
    }
}
