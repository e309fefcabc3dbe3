/*
 * Looks up the PROFINET subslot position that holds a given data item, via
 * /Position/GetResourceByDataId. GetPoistion deep-clones the caller's parameter and adds Category
 * "ProfiNetSubSlot", so any other keys it carries are forwarded as query terms. It returns the
 * position token, or null with an error log when the request fails or yields no JToken.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetPortSubModulePositionAReleaser", Type = typeof(IDataLinkProfiNetPortSubModulePositionAReleaser))]
    public class DataLinkProfiNetPortSubModulePositionAReleaserImpl : IDataLinkProfiNetPortSubModulePositionAReleaser
    {
        // 通信客户端
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 获取位置
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>位置</returns>
        public JToken GetPoistion(JToken param)
        {
            log.Debug("获取PROFINET端口子模块位置...");
            JToken positionJToken = null;
            log.Debug("调用位置资源管理模块获取位置");
            // Cloning keeps the Category key off the caller's object, which the caller may go on
            // to reuse.
            JToken addtionalParam = param.DeepClone(); // 附加查询参数
            addtionalParam["Category"] = "ProfiNetSubSlot"; // 分类：PROFINET子插槽
            ServerClient.CreateRequest("/Position/GetResourceByDataId",addtionalParam)
                .Success(positionObject =>
                {
                    log.Debug("位置资源管理模块成功获取位置");
                    positionJToken = positionObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "位置资源管理模块未能成功获取位置");
                })
                .Request(); // 发送请求
            if (positionJToken == null)
            {
                log.Error("无法获取PROFINET端口子模块位置");
            }
            log.Debug("获取完成");
            return positionJToken;
        }

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
