/*
 * Creates the shared event client when the application initializes, builds it over the injected
 * server session and publishes it as a config bean. Dispose releases the client and clears the
 * field.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;

namespace PelmeDor
{
    /// <summary>
    /// 服务端EventServerClient工厂实现: the client through which the add-in's beans call its
    /// controllers ("/Business/Project/Startup" ...).
    /// </summary>
    [AppConfig]
    public class ServerClientFactoryImpl : IAppInitializable, IDisposable
    {
        [AppResource]
        public IServerSession ServerSession;

        [AppConfig(Name = "EventServerClient", Type = typeof(IEventServerClient))]
        public IEventServerClient EventServerClient;

        public void Initialization()
        {
            // ServerSession must be injected before Initialization runs.
            EventServerClient = new BaseConcurrentEventServerClient(ServerSession);
        }

        public void Dispose()
        {
            // The null check and the cleared field make a second Dispose do nothing.
            if (EventServerClient != null)
            {
                EventServerClient.Dispose();
                EventServerClient = null;
            }
        }
    }
}
