/*
 * Creates the two server clients that the application publishes by name. Initialization wraps the
 * injected ServerSession in a BaseServerClient exposed as ResultServerClient and in a
 * BaseConcurrentEventServerClient exposed as EventServerClient. Dispose disposes each non-null
 * client and clears its field.
 */
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using System;

namespace ValriNia.P700
{
    [AppConfig]
    public class ServerClientFactoryImpl : IAppInitializable
    {
        [AppResource]
        public IServerSession ServerSession;

        [AppConfig(Names= new string[]{"ResultServerClient"}, Types= new Type[] { typeof(IServerClient) })]
        public IServerClient ResultServerClient;

        [AppConfig(Names = new string[] { "EventServerClient" }, Types = new Type[] { typeof(IEventServerClient) })]
        public IEventServerClient EventServerClient;

        /// <summary>
        /// ServerSession must be injected before this runs, because both clients are built from it.
        /// </summary>
        public void Initialization()
        {            
            ResultServerClient = new BaseServerClient(ServerSession);
            EventServerClient = new BaseConcurrentEventServerClient(ServerSession);
        }

        public void Dispose()
        {
            if (ResultServerClient != null)
            {
                ResultServerClient.Dispose();
                ResultServerClient = null;
            }

            if (EventServerClient != null)
            {
                EventServerClient.Dispose();
                EventServerClient = null;
            }

        }
    }
}
