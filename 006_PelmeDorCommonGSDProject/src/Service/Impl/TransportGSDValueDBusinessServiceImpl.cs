/*
 * Passes a data-item type id through to the injected value D service and returns the GSD value it
 * yields, unchanged.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    ///  GSD数值程序服务接口的调用服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDValueDBusinessService", Type = typeof(ITransportGSDValueDBusinessService))]
    public class TransportGSDValueDBusinessServiceImpl : ITransportGSDValueDBusinessService
    {
        /// <summary>
        /// GSD数值程序服务
        /// </summary>
        [AppResource("Project.TransportGSDValueDService")]
        public ITransportGSDValueDService ValueService;

        /// <summary>
        /// 获取项目的GSD数值
        /// </summary>
        /// <param name="param">数据项类型的标识</param>
        /// <returns>GSD数值</returns>
        public JToken GetValueByReference(string param)
        {
            // There is no logging, caching or error handling here; null results and exceptions
            // from the service reach the caller directly.
            return ValueService.GetValueByReference(param);
        }
    }
}
