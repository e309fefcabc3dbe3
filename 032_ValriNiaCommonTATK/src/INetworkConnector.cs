/*
 * Contract for a UDP connector tied to a network card id. It combines ITRD and IAppUI and carries
 * the local sender and receiver ports and endpoints and the remote receiver endpoint. It holds
 * separate UdpClients for receiving and sending and a receive thread with its running flag and an
 * AutoResetEvent, with Startup and Shutdown as entry points.
 */
using System;
using System.Threading;
using System.Net.Sockets;
using Mimevan.Tools.UI.Local;
using System.Net;
using Newtonsoft.Json.Linq;


namespace ValriNia.Common.TATK
{
    public interface INetworkConnector : ITRD, IAppUI, IDisposable
    {

        String NetworkCardId { get; set; }

        String LocalIPAddressString { get; set; }

        IPAddress LocalIPAddress { get; set; }

        int LocalSenderPort { get; set; }

        IPEndPoint LocalSenderIPEndPoint { get; set; }

        int LocalReceiverPort { get; set; }

        IPEndPoint LocalReceiverIPEndPoint { get; set; }

        String RemoteIPAddressString { get; set; }

        int RemoteReceiverPort { get; set; }

        IPEndPoint RemoteIPEndPoint { get; set; }

        Thread ReceiveThread { get; set; }

        AutoResetEvent ARE { get; set; }

        UdpClient ReceiveServer { get; set; }

        UdpClient SendClient { get; set; }

        bool ThreadRunning { get; set; }

        INetworkCardService NetworkCardService { get; set; }

        void Startup();

        void Shutdown();

    }
}
