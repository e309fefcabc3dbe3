/*
 * Removes all serial ports of one controller device by passing its id string to the
 * /COM/DeletePortList request on the event server. Success and failure are only logged, and
 * nothing is returned, so callers cannot tell whether the deletion worked.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using NLog;

namespace PelmeDor.P600.Service.Impl
{
    ///<summary>
    ///串行端口数据链路B服务-实现器
    ///</summary>
    [AppService(Type = typeof(IDataLinkCOMPortBService), Name = "DataLinkCOMPortBService")]
    public class DataLinkCOMPortBServiceImpl : IDataLinkCOMPortBService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 删除串行端口列表
        /// </summary>
        /// <param name="param">控制器设备ID</param>
        public void DeletePortList(string param)
        {
            log.Debug("删除串行端口列表...");

            log.Debug("调用数据库模块删除串行端口列表");
            // The id string is sent as is, with no null or empty check.
            ServerClient.CreateRequest("/COM/DeletePortList", param).Success((it) =>
            {
                log.Debug("数据库模块成功删除串行端口列表");
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除串行端口列表");
            })
            .Request();

            log.Debug("删除完成");
        }
    }
}
