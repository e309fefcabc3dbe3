/*
 * Builds the event server client from the injected server session during initialization, publishes
 * it under the EventServerClient configuration name, and disposes it when the factory is disposed.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using System;

namespace ValriNia
{
    /// <summary>
    /// 服务端EventServerClient工厂实现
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
            // Uses whatever ServerSession holds at this moment, so the resource has to be injected
            // first.
            EventServerClient = new BaseConcurrentEventServerClient(ServerSession);
        }

        public void Dispose()
        {
            if (EventServerClient != null)
            {
                EventServerClient.Dispose();

                // Cleared so a repeated Dispose skips the client.
                EventServerClient = null;
            }
        }
    }
}
