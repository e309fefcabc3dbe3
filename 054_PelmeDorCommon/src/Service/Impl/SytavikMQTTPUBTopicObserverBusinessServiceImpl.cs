/*
 * Exposes the update of a Sytavik MQTT publish topic observer as an application service, passing
 * the JToken unchanged to the injected data-link service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Sytavik MQTT发布主题监听器模块对外的接口实现类
    /// </summary>
    [AppService(Name = "SytavikMQTTPUBTopicObserverBusinessService", Type = typeof(ISytavikMQTTPUBTopicObserverBusinessService))]
    public class SytavikMQTTPUBTopicObserverBusinessServiceImpl : ISytavikMQTTPUBTopicObserverBusinessService
    {
        /// <summary>
        /// Sytavik MQTT发布主题监听器数据库映射服务对象
        /// </summary>
        [AppResource("DataLinkSytavikMQTTPUBTopicObserverService")]
        public IDataLinkSytavikMQTTPUBTopicObserverService TopicService;

        /// <summary>
        /// 修改Sytavik MQTT发布主题监听器实现方法
        /// </summary>
        public void UpdateTopic(JToken param)
        {
            // No validation or transaction happens here; any exception from the data-link call
            // reaches the caller.
            TopicService.UpdateTopic(param);
        }
    }
}
