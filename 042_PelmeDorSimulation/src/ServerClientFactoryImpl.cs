/*
 * Supplies an event server client to the configuration system under the names EventServerClient or
 * ServerClient. The client is built lazily on the injected server session, and disposing the
 * factory disposes that client.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using NLog;

namespace PelmeDor.Simulation
{
    /// <summary>
    /// 应用程序事件网络客户端生成工厂实现类。
    /// </summary>
    [AppConfig]
    public class ServerClientFactoryImpl : System.IDisposable
    {
        /// <summary>
        /// 获取或设置服务器会话。
        /// </summary>
        [AppResource]
        public IServerSession ServerSession;
        /// <summary>
        /// 绑定事件网络客户端。
        /// </summary>
        public IEventServerClient __EventServerClient;
        #region IAppConfig接口实现
        /// <summary>
        /// 获取或设置事件网络客户端。绑定属性名称为“EventServerClient”或“ServerClient”，类型为<see cref="IEventServerClient"/>。
        /// </summary>
        [AppConfig(Names = new string[] { "EventServerClient", "ServerClient" }, Types = new System.Type[] { typeof(IEventServerClient) })]
        public IEventServerClient EventServerClient
        {
            get
            {
                // The client is created on the first read, using whatever ServerSession holds at
                // that moment, so ServerSession must be injected before any read. Later reads
                // return the same instance.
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
        #endregion
        #region IDisposable接口实现
        /// <summary>
        /// 回收实例占用的资源。
        /// </summary>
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
