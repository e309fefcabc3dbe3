/*
 * Creates one BaseConcurrentEventServerClient over the injected ServerSession the first time
 * EventServerClient is read, and returns that same instance on later reads. It is published under
 * both names EventServerClient and ServerClient. Dispose releases it and clears the field, so a
 * later read creates a new one.
 */
namespace PelmeDor.P600
{
    using System;
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.Config.Local;
    using Mimevan.Tools.CSS.Local;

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
                if (__EventServerClient == null)
                {
                    __EventServerClient = new BaseConcurrentEventServerClient(ServerSession);
                }
                return __EventServerClient;
            }
            // Assignments are ignored; the value always comes from the lazy getter.
            set { }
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
