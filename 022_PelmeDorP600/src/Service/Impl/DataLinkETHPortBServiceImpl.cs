/*
 * Removes all network ports of one controller device by sending its id string to the
 * /ETH/DeletePortList request on the event server. The outcome is only logged and nothing is
 * returned, so callers cannot detect a failed deletion.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    ///<summary>
    ///网络端口数据链路B服务-实现器
    ///</summary>
    [AppService(Type = typeof(IDataLinkETHPortBService), Name = "DataLinkETHPortBService")]
    public class DataLinkETHPortBServiceImpl : IDataLinkETHPortBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 删除网络端口列表
        /// </summary>
        /// <param name="param">控制器设备ID</param>
        public void DeletePortList(string param)
        {
            log.Debug("删除网络端口列表...");

            log.Debug("调用数据库模块删除网络端口列表");
            // The id is sent unchecked, so a null or empty string still produces a request.
            ServerClient.CreateRequest("/ETH/DeletePortList", param).Success((it) =>
            {
                log.Debug("数据库模块成功删除网络端口列表");
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除网络端口列表");
            })
            .Request();

            log.Debug("删除完成");
        }
    }
}
