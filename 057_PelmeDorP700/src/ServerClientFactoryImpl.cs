/*
 * Supplies one event server client, registered under both EventServerClient and ServerClient. It
 * is built over the injected ServerSession on first read and reused on later reads. The setter
 * discards every value it is given.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using System;

namespace PelmeDor.P700
{
    [AppConfig]
    public class ServerClientFactoryImpl : IDisposable
    {
        [AppResource]
        public IServerSession ServerSession = null!;

        private IEventServerClient __EventServerClient = null!;

        [AppConfig(Names = new string[] { "EventServerClient", "ServerClient" }, Types = new Type[] { typeof(IEventServerClient) })]
        public IEventServerClient EventServerClient
        {
            get
            {
                if (__EventServerClient == null)
                {
                    __EventServerClient = new BaseConcurrentEventServerClient(ServerSession);
                }

                return __EventServerClient;
            }
            set
            {
            }
        }

        public void Dispose()
        {
            // Reading the property here creates the client if none was built yet, so Dispose
            // always disposes an instance.
            if (EventServerClient != null)
            {
                EventServerClient.Dispose();
                EventServerClient = null!;
            }
        }
    }
}
