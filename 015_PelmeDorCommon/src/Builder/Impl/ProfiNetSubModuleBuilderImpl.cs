/*
 * Builds PROFINET submodule lists. GetModuleList fetches the raw submodule rows under a parent key
 * and passes each one through GetModule. GetModule copies the row and attaches its argument group
 * list and variable group list, both looked up by the row's Id. Rows whose groups are missing or
 * empty keep only their own fields. The list is built fresh, so the server's rows stay unchanged.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "ProfiNetSubModuleBuilder", Type = typeof(IProfiNetSubModuleBuilder))]
    public class ProfiNetSubModuleBuilderImpl : IProfiNetSubModuleBuilder
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ProfiNetArgumentGroupBuilder")]
        public IProfiNetArgumentGroupBuilder ArgumentGroupService;

        [AppResource("ProfiNetVariableGroupBuilder")]
        public IProfiNetVariableGroupBuilder VariableGroupService;

        /// <summary>获取PROFINET子模块列表</summary>
        /// <param name="param">数据表的外键编号，文本类型</param>
        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET子模块列表...");

            JArray moduleListJArray = null;
            log.Debug("调用数据库模块获取PROFINET子模块列表");
            JArray moduleJArray = null;
            ServerClient.CreateRequest("/View/ProfiNet/Sub/GetModuleList", param).Success((moduleListObject) =>
            {
                log.Debug("数据库模块成功获取PROFINET子模块列表");
                moduleJArray = moduleListObject as JArray;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取PROFINET子模块列表");
            }).Request();
            #region 验证数据
            // Missing or empty rows leave moduleListJArray null, and the return keeps it null.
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

            // For example, two rows give a two-entry array of filled-in copies, while zero rows
            // give null.
            return moduleListJArray != null && moduleListJArray.Count > 0 ? moduleListJArray : null;
        }

        /// <summary>获取PROFINET子模块</summary>
        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET子模块...");

            #region 参数召回
            // Keys are added to this copy only. The Id is read from param, which carries the same
            // value.
            JToken moduleJToken = param.DeepClone();
            #endregion
            #region 逻辑处理
            string parentId = param.Value<string>("Id");
            #region 获取参数组列表
            // Each group list is attached only when it has entries, so an empty list and a failed
            // lookup both leave the key off.
            JArray groupJArray = ArgumentGroupService.GetGroupList(parentId);
            if (groupJArray != null && groupJArray.Count > 0)
                moduleJToken["ArgumentGroupList"] = groupJArray;
            #endregion
            #region 获取变量组列表
            JArray variableJArray = VariableGroupService.GetGroupList(parentId);
            if (variableJArray != null && variableJArray.Count > 0)
                moduleJToken["VariableGroupList"] = variableJArray;
            #endregion
            #endregion
            log.Debug("获取完成");

            return moduleJToken;
        }
    }
}
