/*
 * Updates a list of network ports by passing each array entry, in order, to
 * TransportETHPortAService's UpdatePort. That service does all the request work, including sending
 * an active port's IP address on to other modules. Failed requests are logged inside that service,
 * so the loop goes on to the next entry.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    ///<summary>
    ///网络端口传输B服务-实现器
    ///</summary>
    [AppService(Type = typeof(ITransportETHPortBService), Name = "TransportETHPortBService")]
    public class TransportETHPortBServiceImpl : ITransportETHPortBService
    {
        [AppResource("TransportETHPortAService")]
        public ITransportETHPortAService PortService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改网络端口列表
        /// </summary>
        /// <param name="param">网络端口列表,JSON格式:[{"PortId","Name","PortType","PortTypeName","Path","IPAddress","Active","Enable","OrderNumber","Description"}]</param>
        public void UpdatePortList(JArray param)
        {
            log.Debug("修改网络端口列表...");

            // A null or empty array updates nothing.
            if (param != null && param.Count >= 1)
            {
                foreach (var portItem in param)
                {
                    PortService.UpdatePort(portItem);
                }
            }

            log.Debug("修改完成");
        }
    }
}
