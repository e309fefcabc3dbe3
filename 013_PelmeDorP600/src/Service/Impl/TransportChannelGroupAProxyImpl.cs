/*
 * Routes a channel group update to one of two services according to the stored group's Category.
 * UpdateGroup fetches the group record from the database module by GroupId. It then passes the
 * original token unchanged to the DX service when Category is "DX", and to the general service
 * otherwise. If the record can't be fetched, neither service is called.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Service;

namespace PelmeDor.P600.Service.Impl
{
    /// <summary>
    /// 传输通道分组管理A代理服务
    /// </summary>
    [AppService(Name = "TransportChannelGroupAProxy", Type = typeof(ITransportChannelGroupAProxy))]
    public class TransportChannelGroupAProxyImpl : ITransportChannelGroupAProxy
    {
        /// <summary>
        /// 事件服务端客户端
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 传输通道分组管理A服务
        /// </summary>
        [AppResource("TransportChannelGroupAService")]
        public ITransportChannelGroupAService GroupService;

        /// <summary>
        /// 传输通道分组管理A服务（DX）
        /// </summary>
        [AppResource("TransportDXChannelGroupAService")]
        public ITransportDXChannelGroupAService DXGroupService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改通道分组
        /// 参数：
        /// 1. GroupId：组件Id（必须）；
        /// 2. ... 和组件接口传递的参数相同。
        /// </summary>
        /// <param name="param"></param>
        public void UpdateGroup(JToken param)
        {
            log.Debug("修改通道分组...");
            string groupId = param.Value<string>("GroupId");

            // 调用数据库模块获取需要修改的通道分组
            log.Debug("调用数据库模块获取需要修改的通道分组");

            JToken moduleJToken = null;
            ServerClient.CreateRequest("/Channel/GetGroup", groupId)
                .Success(moduleObject =>
                {
                    log.Debug("数据库模块成功获取需要修改的通道分组");
                    moduleJToken = moduleObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "数据库模块未能成功获取需要修改的通道分组");
                })
                .Request();
            // A failed request or a reply that is not a JToken leaves moduleJToken null, so the
            // update is dropped after logging.
            if (moduleJToken == null)
            {
                log.Error("无法获取需要修改的通道分组");
            }
            else
            {
                string category = moduleJToken.Value<string>("Category");

                // The match is exact: "DX" goes to the DX service, while "dx", a null Category or
                // any other value goes to GroupService.
                if(category == "DX")
                {
                    DXGroupService.UpdateGroup(param);
                }
                else
                {
                    GroupService.UpdateGroup(param);
                }
            }

            log.Debug("修改完成");
        }
    }
}
