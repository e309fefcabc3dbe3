using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.GSD.Project.Service.Impl
{
    /// <summary>
    ///  GSD引用程序服务接口的调用服务实现
    /// </summary>
    [AppService(Name = "Project.TransportGSDReferenceEBusinessService", Type = typeof(ITransportGSDReferenceEBusinessService))]
    public class GSDTransportGSDReferenceEBusinessServiceImpl : ITransportGSDReferenceEBusinessService
    {
        /// <summary>
        /// GSD引用程序服务
        /// </summary>
        [AppResource("Project.TransportGSDReferenceEService")]
        public ITransportGSDReferenceEService ReferenceService;

        /// <summary>
        /// 获取两个不同程序服务之间的关系列表
        /// </summary>
        /// <param name="param">
        /// json格式
        /// {
        ///   ModuleId: string模块标识
        /// }
        /// </param>示例：
        /// {
        ///   ModuleId:"****"
        /// }
        /// <returns>
        /// service的引用列表
        /// [{
        ///   Id: string引用标识,
        ///   FromId: string发起程序标识,
        ///   ToId: string接收程序标识,
        ///   DataId: string数据项标识
        /// }]
        /// </returns>示例：
        /// [
        /// {
        ///   Id:"****",
        ///   FromId:"****",
        ///   ToId:"****",
        ///   DataId:"****"
        /// }
        /// ]
        public JArray GetReferenceList(string param)
        {
            // Forwards the JSON string untouched. The ModuleId shape described above is only
            // interpreted by the reference service, which is also the one that decides what an
            // empty list or null result means.
            return ReferenceService.GetReferenceList(param);
        }
    }
}
