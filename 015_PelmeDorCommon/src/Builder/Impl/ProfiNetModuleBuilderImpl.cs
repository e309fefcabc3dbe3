/*
 * Builds the list of PROFINET modules under one parent key. One server request fetches the raw
 * module rows, and each row is then copied and filled in. GetModuleList runs the loop and
 * GetModule does the work for each row: it attaches the system submodule hub and the submodule
 * list, both looked up by the row's Id through two injected builders. Every result is a new token,
 * so the server's rows are not changed.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "ProfiNetModuleBuilder", Type = typeof(IProfiNetModuleBuilder))]
    public class ProfiNetModuleBuilderImpl : IProfiNetModuleBuilder
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ProfiNetSystemSubModuleHubBuilder")]
        public IProfiNetSystemSubModuleHubBuilder SystemSubModuleHubService;

        [AppResource("ProfiNetSubModuleHubBuilder")]
        public IProfiNetSubModuleHubBuilder SubModuleHubService;

        /// <summary>获取PROFINET模块列表</summary>
        /// <param name="param">数据表的外键编号，文本类型</param>
        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET模块列表...");

            JArray moduleListJArray = null;
            log.Debug("调用数据库模块获取PROFINET模块列表");
            JArray moduleJArray = null;
            ServerClient.CreateRequest("/View/ProfiNet/GetModuleList", param).Success((moduleListObject) =>
            {
                log.Debug("数据库模块成功获取PROFINET模块列表");
                moduleJArray = moduleListObject as JArray;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取PROFINET模块列表");
            }).Request();
            #region 验证数据
            // Missing or empty rows jump to End with moduleListJArray still null, and the return
            // passes that null on.
            if (moduleJArray == null)
                goto End;
            if (moduleJArray.Count < 1)
                goto End;
            #endregion
            moduleListJArray = new JArray();
            foreach (JToken moduleJToken in moduleJArray)
            {
                JToken moduleJToken2 = GetModule(moduleJToken);
                if (moduleJToken2 == null)
                    continue;
                moduleListJArray.Add(moduleJToken2);
            }

            End:
            log.Debug("获取完成");

            return moduleListJArray != null && moduleListJArray.Count > 0 ? moduleListJArray : null;
        }

        /// <summary>获取PROFINET模块</summary>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET模块...");

            #region 参数召回
            // GetModule works on a deep copy, so the keys it adds do not appear in the array
            // GetModuleList is iterating or in the caller's token.
            JToken moduleJToken = param.DeepClone();
            #endregion
            #region 逻辑处理
            string parentId = moduleJToken.Value<string>("Id");
            // The row's Id is the parent key for both lookups below. A null hub just leaves the
            // SystemSubModuleHub key off.
            JToken hubJToken = SystemSubModuleHubService.GetHubByParentId(parentId);
            if (hubJToken != null)
                moduleJToken["SystemSubModuleHub"] = hubJToken;
            JArray moduleListJArray = SubModuleHubService.GetModuleListByParentId(parentId);
            // A null or empty submodule list leaves the SubModuleList key off. The copy is still
            // returned, so a module with no children stays in the list, just without that key.
            if (moduleListJArray == null)
                goto End;
            if (moduleListJArray.Count < 1)
                goto End;
            moduleJToken["SubModuleList"] = moduleListJArray;
            #endregion
            End:
            log.Debug("获取完成");

            return moduleJToken;
        }
    }
}
