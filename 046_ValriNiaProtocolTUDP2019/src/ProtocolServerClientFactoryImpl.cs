/*
 * Configuration bean that exposes a result server client and an event server client, both built
 * over the injected server session, as beans named ResultServerClient and EventServerClient;
 * Dispose releases and clears both.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;

namespace ValriNia.Protocol.TUDP2019 {
    [AppConfig]
    public class ProtocolServerClientFactoryImpl : IAppInitializable {

#region InjectedBeans
  [AppResource]
        public IServerSession ServerSession;

        [AppConfig(Name="ResultServerClient", Type = typeof(IResultServerClient))]
        public IResultServerClient ResultServerClient;

        [AppConfig(Name="EventServerClient", Type = typeof(IEventServerClient))]
        public IEventServerClient EventServerClient;
#endregion

#region AppLifeCycle

        /// <summary>
        /// ServerSession must already be injected when this runs, because both clients are created
        /// from it; the event client is the concurrent variant.
        /// </summary>
        public void Initialization() {
            ResultServerClient = new BaseResultServerClient (ServerSession);
            EventServerClient = new BaseConcurrentEventServerClient (ServerSession);
        }


        #endregion



        #region Disposable
        /// <summary>
        /// Each client is disposed and then cleared, so a repeated call skips it.
        /// </summary>
        public void Dispose() {
            if (ResultServerClient != null) {
                ResultServerClient.Dispose();
                ResultServerClient = null;
            }
            if (EventServerClient != null) {
                EventServerClient.Dispose();
                EventServerClient = null;
            }
        }
        #endregion

    }
}
