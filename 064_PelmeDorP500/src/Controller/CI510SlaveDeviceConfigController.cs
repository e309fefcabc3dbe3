/*
 * Serves CI510 slave device settings through six stateless controllers, each passing a request to
 * its injected service and returning the JSON result unchanged. The baud rate, parity, data bit
 * and stop bit controllers share the "/Config/CI510" route prefix. Protocol lookups sit under
 * "/Slave/CI510/Protocol" and port lists under "/Config/CI510/COM". Each service field carries an
 * AppResource name and is never assigned in this code. Calling an endpoint while its field is null
 * throws NullReferenceException.
 */
namespace PelmeDor.P500.Controller
{
    using Mimevan.Tools.App.Local;
    using Mimevan.Tools.CSS.Local;
    using Newtonsoft.Json.Linq;
    using System;
    using PelmeDor.P500.Service;

    /// <summary>
    /// CI类型的设备的波特率
    /// </summary>
    [AppController("/Config/CI510")]
    public class CI510SlaveDeviceBaudRateConfigController
    {
        /// <summary>
        /// CI类型的从站设备的波特率的服务
        /// </summary>
        [AppResource("CI510SlaveDeviceBaudRateConfigService")]
        public ICI510SlaveDeviceBaudRateConfigService BaudRateService;

        /// <summary>
        /// 获取通信的波特率选项列表
        /// </summary>
        /// <returns>响应内容 [{"Name":"9600", "Value":"9600"}]</returns>
        [AppUri("GetBaudRateList")]
        public JArray GetBaudRateList()
        {
            // The service's array, including a null one, becomes the response as it is.
            return this.BaudRateService.GetBaudRateList();
        }
    }

    /// <summary>
    /// CI类型的校验位
    /// </summary>
    [AppController("/Config/CI510")]
    public class CI510SlaveDeviceCheckBitConfigController
    {
        /// <summary>
        /// CI类型的从站设备的校验位的服务
        /// </summary>
        [AppResource("CI510SlaveDeviceCheckBitConfigService")]
        public ICI510SlaveDeviceCheckBitConfigService CheckBitService;

        /// <summary>
        /// 获取通信的校验位选项列表
        /// </summary>
        /// <returns>响应内容[{"Name":"None", "Value":"NONE"}]</returns>
        [AppUri("GetCheckBitList")]
        public JArray GetCheckBitList()
        {
            // The set and format of parity options come entirely from the service.
            return this.CheckBitService.GetCheckBitList();
        }
    }

    /// <summary>
    /// CI类型的数据位
    /// </summary>
    [AppController("/Config/CI510")]
    public class CI510SlaveDeviceDataBitController
    {
        /// <summary>
        /// CI类型的从站设备的数据位的服务
        /// </summary>
        [AppResource("CI510SlaveDeviceDataBitConfigService")]
        public ICI510SlaveDeviceDataBitConfigService DataBitService;

        /// <summary>
        /// 获取通信的数据位选项列表
        /// </summary>
        /// <returns>响应内容[{"Name":"8", "Value":"BIT8"}]</returns>
        [AppUri("GetDataBitList")]
        public JArray GetDataBitList()
        {
            // No filtering or copying happens here; the data bit list is returned as the service
            // gives it.
            return this.DataBitService.GetDataBitList();
        }
    }

    /// <summary>
    /// CI类型的通讯协议
    /// </summary>
    [AppController("/Slave/CI510/Protocol")]
    public class CI510SlaveDeviceProtocolConfigController
    {
        /// <summary>
        /// CI类型的从站设备的通讯协议的服务
        /// </summary>
        [AppResource("CI510SlaveDeviceProtocolConfigService")]
        public ICI510SlaveDeviceProtocolConfigService ProtocolService;

        /// <summary>
        /// 获取从站设备类型清单
        /// </summary>
        /// <returns>响应内容[{}]</returns>
        [AppUri("GetProtocolList")]
        public JArray GetProtocolList()
        {
            // The list of device types comes directly from the service.
            return this.ProtocolService.GetProtocolList();
        }

        /// <summary>
        /// 查询CI类型的从站设备的某个从站设备类型对应的配置信息
        /// </summary>
        /// <param name="param">请求参数：从站设备类型</param>
        /// <returns>响应内容{}</returns>
        [AppUri("GetProtocolByValue")]
        public JToken GetProtocolByValue([AppParameter] String param)
        {
            // The device type string is forwarded with no null or empty check. What an unknown
            // type returns is decided by the service.
            return this.ProtocolService.GetProtocolByValue(param);
        }
    }

    /// <summary>
    /// CI类型的串口
    /// </summary>
    [AppController("/Config/CI510/COM")]
    public class CI510SlaveDeviceCOMPortConfigController
    {
        /// <summary>
        /// CI类型的从站设备的的串口的服务
        /// </summary>
        [AppResource("CI510SlaveDeviceCOMPortConfigService")]
        public ICI510SlaveDeviceCOMPortConfigService PortService;

        /// <summary>
        /// 获取串行口选项列表
        /// </summary>
        /// <param name="param">请求参数：从站设备类型</param>
        /// <returns>响应内容[{"Name":"com0", "Value":"com0"}]</returns>
        [AppUri("GetPortList")]
        public JArray GetPortList([AppParameter] String param)
        {
            // The device type passed in chooses which serial ports the service returns, since one
            // list can differ from another.
            return this.PortService.GetPortList(param);
        }
    }

    /// <summary>
    /// CI类型的停止位
    /// </summary>
    [AppController("/Config/CI510")]
    public class CI510SlaveDeviceStopBitConfigController
    {
        /// <summary>
        /// CI类型的从站设备的停止位的服务
        /// </summary>
        [AppResource("CI510SlaveDeviceStopBitConfigService")]
        public ICI510SlaveDeviceStopBitConfigService StopBitService;

        /// <summary>
        /// 获取通信的停止位选项列表
        /// </summary>
        /// <returns>响应内容[{"Name":"1", "Value":"BIT1"}]</returns>
        [AppUri("GetStopBitList")]
        public JArray GetStopBitList()
        {
            // Stop bit options are returned exactly as the service supplies them.
            return this.StopBitService.GetStopBitList();
        }
    }
}
