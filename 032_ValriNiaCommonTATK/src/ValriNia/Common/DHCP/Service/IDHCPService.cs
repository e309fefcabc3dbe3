/*
 * Contract to open, query and close a DHCP server per network card id, plus a parameterless Close.
 */
using System;

namespace ValriNia.Common.DHCP.Service
{
    public interface IDHCPService
    {

        void OpenDHCPServer(String networkCardId);

        bool DHCPServerOpened(String networkCardId);

        void CloseDHCPServer(String networkCardId);

        void Close();

    }
}
