/*
 * Exposes the update of a Sytavik MQTT variable observer as an application service, passing the
 * JToken unchanged to the injected data-link service.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Sytavik MQTT变量观察器模块对外的接口实现类
    /// </summary>
    [AppService(Name = "SytavikMQTTVariableObserverBusinessService", Type = typeof(ISytavikMQTTVariableObserverBusinessService))]
    public class SytavikMQTTVariableObserverBusinessServiceImpl : ISytavikMQTTVariableObserverBusinessService
    {
        /// <summary>
        /// Sytavik MQTT变量观察器数据库映射服务对象
        /// </summary>
        [AppResource("DataLinkSytavikMQTTVariableObserverService")]
        public IDataLinkSytavikMQTTVariableObserverService VariableService;

        /// <summary>
        /// 修改Sytavik MQTT变量观察器实现方法
        /// </summary>
        public void UpdateVariable(JToken param)
        {
            // No validation or transaction happens here; any exception from the data-link call
            // reaches the caller.
            VariableService.UpdateVariable(param);
        }
    }
}
