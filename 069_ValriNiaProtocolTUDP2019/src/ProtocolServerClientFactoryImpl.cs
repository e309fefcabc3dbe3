/*
 * Supplies the EventServerClient config item. When the container calls Initialization, it wraps
 * the injected ServerSession in a BaseConcurrentEventServerClient, and Dispose disposes that
 * client and clears the field.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Config.Local;
using Mimevan.Tools.CSS.Local;
using TorvoLin.Common.TATK;

namespace ValriNia.Protocol.TUDP2019
{
    [AppConfigAttribute]
    public class ProtocolServerClientFactoryImpl : IAppInitializable, IDisposable
    {
        #region 资源
        [AppResourceAttribute]
        public IServerSession
            ServerSession;
        #endregion

        #region 配置项
        [AppConfigAttribute(Name = "EventServerClient", Type = typeof(IEventServerClient))] 
        public IEventServerClient
            EventServerClient;
        #endregion

        #region IAppInitializable 成员

        public void Initialization()
        {
            // ServerSession has to be injected before Initialization runs, because the client is
            // built from it.
            this.EventServerClient =
                new BaseConcurrentEventServerClient(this.ServerSession);
        }

        #endregion

        #region IDisposable 成员

        public void Dispose()
        {
            if (this.EventServerClient != null)
            {
                EventServerClient.Dispose();
                this.EventServerClient = null;
            }
        }

        #endregion
    }
}
