/*
 * Passes a GSD value id through to the injected assign B service and returns its assignment list,
 * adding no logic of its own.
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
    ///  GSD分配程序服务接口的调用服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDAssignBBusinessService", Type = typeof(ITransportGSDAssignBBusinessService))]
    public class TransportGSDAssignBBusinessServiceImpl : ITransportGSDAssignBBusinessService
    {
        /// <summary>
        /// GSD分配程序服务
        /// </summary>
        [AppResource("Project.TransportGSDAssignBService")]
        public ITransportGSDAssignBService AssignService;

        /// <summary>
        /// 获取项目的GSD数值分配列表
        /// </summary>
        /// <param name="param">GSD数值的标识</param>
        /// <returns>GSD数值分配的列表</returns>
        public JArray GetAssignList(string param)
        {
            // Nothing is logged, cached or caught here: a null result comes back as is, and
            // exceptions from the service reach the caller.
            return AssignService.GetAssignList(param);
        }
    }
}
