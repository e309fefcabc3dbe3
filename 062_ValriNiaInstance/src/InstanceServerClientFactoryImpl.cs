/*
 * Configuration bean that creates the session's event-server client: Initialization wraps the
 * injected IServerSession in a BaseConcurrentEventServerClient and exposes it as
 * "EventServerClient".
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using System;

namespace ValriNia.Instance
{
    [AppConfig]
    public class InstanceServerClientFactoryImpl : IAppInitializable, IDisposable
    {
        [AppResource]
        public IServerSession ServerSession;

        [AppConfig(Name = "EventServerClient", Type = typeof(IEventServerClient))]
        public IEventServerClient EventServerClient;

        public void Initialization()
        {
            this.EventServerClient = new BaseConcurrentEventServerClient(this.ServerSession);
        }

        /// <summary>
        /// Disposes the client and clears the field, so repeated calls do nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.EventServerClient != null)
            {
                this.EventServerClient.Dispose();
                this.EventServerClient = null;
            }
        }
    }
}
