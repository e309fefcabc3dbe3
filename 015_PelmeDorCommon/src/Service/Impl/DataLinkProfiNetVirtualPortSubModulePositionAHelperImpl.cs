/*
 * Finds a PROFINET virtual port submodule position by key through /Position/GetResourceByKey,
 * limited to Category "ProfiNetSubSlot". GetPositionByName deep-clones the caller's parameter
 * before adding the category, so the caller's object is not changed. It returns the found token,
 * or null when the request fails or the result is not a JToken. The D helper treats null as "no
 * such position yet" and creates one.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVirtualPortSubModulePositionAHelper", Type = typeof(IDataLinkProfiNetVirtualPortSubModulePositionAHelper))]
    public class DataLinkProfiNetVirtualPortSubModulePositionAHelperImpl : IDataLinkProfiNetVirtualPortSubModulePositionAHelper
    {
        // 通信客户端
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// 通过名称获取PROFINET虚拟端口子模块位置
        /// </summary>
        /// <param name="param">参数</param>
        /// <returns>PROFINET虚拟端口子模块位置</returns>
        public JToken GetPositionByName(JToken param)
        {
            log.Debug("获取PROFINET虚拟端口子模块位置...");
            JToken positionJToken = null;
            log.Debug("调用资源管理模块获取PROFINET虚拟端口子模块位置");
            // When called from the D helper, the parameter holds ParentId and Name, so the lookup
            // is by name under that parent.
            JToken newParam = param.DeepClone(); // 获取PROFINET虚拟端口子模块位置的参数
            newParam["Category"] = "ProfiNetSubSlot"; // 分类：ProfiNet子插槽
            ServerClient.CreateRequest("/Position/GetResourceByKey", newParam)
                .Success(positionObject =>
                {
                    log.Debug("资源管理模块成功获取PROFINET虚拟端口子模块位置");
                    positionJToken = positionObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "资源管理模块未能成功获取PROFINET虚拟端口子模块位置");
                })
                .Request(); // 发送请求
            log.Debug("获取完成");
            return positionJToken;
        }

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
