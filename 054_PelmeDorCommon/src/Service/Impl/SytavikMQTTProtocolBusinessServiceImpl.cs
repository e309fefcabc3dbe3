/*
 * Exposes update and lookup of a Sytavik MQTT protocol record as an application service; each
 * method forwards its argument to the injected data-link service and returns its result unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 创恒MQTT系统对接协议模块对外的接口实现类
    /// </summary>
    [AppService(Name = "SytavikMQTTProtocolBusinessService", Type = typeof(ISytavikMQTTProtocolBusinessService))]
    public class SytavikMQTTProtocolBusinessServiceImpl : ISytavikMQTTProtocolBusinessService
    {
        /// <summary>
        /// 日志对象
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Sytavik MQTT协议数据库映射服务类
        /// </summary>
        [AppResource("DataLinkSytavikMQTTProtocolService")]
        public IDataLinkSytavikMQTTProtocolService ProtocolService;

        /// <summary>
        /// 修改Sytavik MQTT协议实现方法
        /// </summary>
        public void UpdateProtocol(JToken param)
        {
            // Forwarded without opening a transaction, unlike the system variable list update,
            // which opens one itself.
            ProtocolService.UpdateProtocol(param);
        }

        /// <summary>
        /// 获取Sytavik MQTT系统对接协议实现方法
        /// </summary>
        public JToken GetProtocolByParentId(string param)
        {
            // Returns whatever the data-link service gives for this parent id, null included, with
            // no check here.
            return ProtocolService.GetProtocolByParentId(param);
        }
    }
}
