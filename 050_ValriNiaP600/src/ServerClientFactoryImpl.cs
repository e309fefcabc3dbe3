/*
 * Supplies one shared event server client, built lazily over the injected server session and
 * released on Dispose. The first read of EventServerClient creates the client, and later reads
 * return that same instance until Dispose disposes it and clears both the field and the session.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using System;

namespace ValriNia.P600
{
    /// <summary>
    /// 服务端/客户端生成器类
    /// </summary>
    [AppConfig]
    public class ServerClientFactoryImpl : IDisposable
    {
        [AppResource]
        public IServerSession ServerSession;

        private IEventServerClient __EventServerClient = null;

        /// <summary>
        /// 事件服务器客户端
        /// </summary>
        [AppConfig(Name = "EventServerClient", Type = typeof(IEventServerClient))]
        public IEventServerClient EventServerClient
        {
            get
            {
                // Creation waits for the first read, so ServerSession must already be injected by
                // then.
                if (null == __EventServerClient)
                {
                    __EventServerClient = new BaseConcurrentEventServerClient(this.ServerSession);
                }
                return __EventServerClient;
            }
        }

        public void Dispose()
        {
            if (null != __EventServerClient)
            {
                __EventServerClient.Dispose();
                __EventServerClient = null;
            }
            ServerSession = null;
        }
    }
}
