/*
 * Updates a list of serial ports by calling TransportCOMPortAService's UpdatePort once for each
 * array entry, in array order. This class sends no request itself. Each entry's failure is logged
 * inside that service and does not stop the loop.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
    ///<summary>
    ///串行端口传输B服务-实现器
    ///</summary>
    [AppService(Type = typeof(ITransportCOMPortBService), Name = "TransportCOMPortBService")]
    public class TransportCOMPortBServiceImpl : ITransportCOMPortBService
    {
        [AppResource("TransportCOMPortAService")]
        public ITransportCOMPortAService PortService;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改串行端口列表
        /// </summary>
        /// <param name="param">串行端口列表,JSON格式:[{"PortId","Name","PortType","PortTypeName","Path","BaudRate","DataBit","CheckBit","StopBit","Timeout","Interval","Enable","OrderNumber","Description"}]</param>
        public void UpdatePortList(JArray param)
        {
            log.Debug("修改串行端口列表...");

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
