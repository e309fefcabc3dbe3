/*
 * Creates a concurrent event server client over the injected server session during Initialization
 * and exposes it through a field tagged with the EventServerClient name. ServerSession must be set
 * before Initialization runs. Dispose releases the client and nulls it, so a second call does
 * nothing.
 */
using System;
using System.Net.Sockets;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace ValriNia.P500
{
    [AppConfig]
    public class ServerClientFactoryImpl : IAppInitializable, IDisposable
    {
        [AppResource]
        public IServerSession ServerSession;

        [AppConfig(Names = new string[] { "EventServerClient" }, Types = new Type[] { typeof(IEventServerClient) })]
        public IEventServerClient EventServerClient;
        #region implemented abstract members of IAppInitializable
        public void Initialization()
        {
            EventServerClient = new BaseConcurrentEventServerClient(ServerSession);
        }

        public void Dispose()
        {
            if (EventServerClient != null)
            {
                EventServerClient.Dispose();
                EventServerClient = null;
            }
        }
        #endregion
    }
}
