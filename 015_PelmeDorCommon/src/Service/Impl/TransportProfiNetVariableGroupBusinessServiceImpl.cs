/*
 * Exposes variable-group updates to the business layer by passing UpdateGroup straight to the
 * named "TransportProfiNetVariableGroupService", with no logging or checks of its own, and returns
 * that service's boolean unchanged.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// PROFINET变量分组传输层(业务逻辑)业务服务实现类。
    /// </summary>
    [AppService(Name = "TransportProfiNetVariableGroupBusinessService", Type = typeof(ITransportProfiNetVariableGroupBusinessService))]
    public class TransportProfiNetVariableGroupBusinessServiceImpl : ITransportProfiNetVariableGroupBusinessService
    {
        /// <summary>
        /// The update logic, including the address checks and the memory move, is in this named
        /// service.
        /// </summary>
        [AppResource("TransportProfiNetVariableGroupService")]
        public ITransportProfiNetVariableGroupService GroupService;

        /// <summary>
        /// 修改PROFINET变量分组。
        /// </summary>
        /// <param name="param">服务参数。</param>
        /// <returns>服务返回。</returns>
        public bool UpdateGroup(JToken param)
        {
            return GroupService.UpdateGroup(param);
        }
    }
}
