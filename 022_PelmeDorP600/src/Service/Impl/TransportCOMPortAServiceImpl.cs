/*
 * Updates one serial port by forwarding the caller's JSON object unchanged to the /COM/UpdatePort
 * request on the event server. The object is neither checked nor reshaped here, so it must already
 * carry PortId and every field the database side expects. A failure is only logged and is not
 * reported to the caller.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.App.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.P600.Service.Impl
{
	///<summary>
	///串行端口传输A服务-实现器
	///</summary>
	[AppService(Type = typeof(ITransportCOMPortAService), Name = "TransportCOMPortAService")]
    public class TransportCOMPortAServiceImpl : ITransportCOMPortAService
	{
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 修改串行端口
        /// </summary>
        /// <param name="param">串行端口参数,JSON格式:{"PortId","Name","PortType","PortTypeName","Path","BaudRate","DataBit","CheckBit","StopBit","Timeout","Interval","Enable","OrderNumber","Description"}</param>
        public void UpdatePort(JToken param)
        {
            log.Debug("修改串行端口...");

            log.Debug("调用数据库模块修改串行端口");
            ServerClient.CreateRequest("/COM/UpdatePort", param).Success((it) =>
            {
                log.Debug("数据库模块成功修改串行端口");
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功修改串行端口");
            })
            .Request();

            log.Debug("修改完成");
        }
    }
}
