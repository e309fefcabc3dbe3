/*
 * Exposes one lazily created BaseConcurrentEventServerClient, built on the ServerSession field,
 * and disposes it along with the factory.
 */
using System;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor.P500
{
    [AppConfig]
    public class ServerClientFactoryImpl : IDisposable
    {
        [AppResource]
        public IServerSession ServerSession;

        private IEventServerClient __EventServerClient;
        [AppConfig(Names = new string[] { "EventServerClient", "ServerClient" }, Types = new Type[] { typeof(IEventServerClient) })]
        public IEventServerClient EventServerClient
        {
            get
            {
                // ServerSession must be set before the first read, because it is passed to the
                // client only when the client is created.
                if(__EventServerClient == null)
                {
                    __EventServerClient = new BaseConcurrentEventServerClient(ServerSession);
                }
                return __EventServerClient;
            }
            // The setter discards the value, so the client cannot be replaced from outside.
            set
            {

            }
        }

        public void Dispose()
        {
            if (__EventServerClient != null)
            {
                __EventServerClient.Dispose();
                __EventServerClient = null;
            }
        }
    }
}
