/*
 * Exposes the update of a Sytavik MQTT system topic observer as an application service, passing
 * the JToken unchanged to the injected data-link service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Sytavik MQTT系统主题监听器模块对外的接口实现类
    /// </summary>
    [AppService(Name = "SytavikMQTTSystemTopicObserverBusinessService", Type = typeof(ISytavikMQTTSystemTopicObserverBusinessService))]
    public class SytavikMQTTSystemTopicObserverBusinessServiceImpl : ISytavikMQTTSystemTopicObserverBusinessService
    {
        /// <summary>
        /// Sytavik MQTT系统主题监听器数据库映射服务对象
        /// </summary>
        [AppResource("DataLinkSytavikMQTTSystemTopicObserverService")]
        public IDataLinkSytavikMQTTSystemTopicObserverService TopicService;

        /// <summary>
        /// 修改Sytavik MQTT系统主题监听器实现方法
        /// </summary>
        public void UpdateTopic(JToken param)
        {
            // No validation or transaction happens here; any exception from the data-link call
            // reaches the caller.
            TopicService.UpdateTopic(param);
        }
    }
}
