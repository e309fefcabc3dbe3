/*
 * Resolves the submodules under a parent in two steps. The server first returns the submodule hub
 * for the parent key. That hub's own Id then becomes the key passed to the injected submodule
 * builder's list lookup. Only the list is returned, not the hub token.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "ProfiNetSubModuleHubBuilder", Type = typeof(IProfiNetSubModuleHubBuilder))]
    public class ProfiNetSubModuleHubBuilderImpl : IProfiNetSubModuleHubBuilder
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ProfiNetSubModuleBuilder")]
        public IProfiNetSubModuleBuilder ModuleSerivce;

        /// <summary>获取PROFINET子模块列表</summary>
        /// <param name="param">数据表的外键编号，文本类型</param>
        public JArray GetModuleListByParentId(string param)
        {
            log.Debug("获取PROFIENT子模块列表...");

            JArray moduleListJArray = null;
            #region 获取PROFINET子模块集线器
            log.Debug("调用数据库模块获取PROFIENT子模块集线器");
            JToken hubJToken = null;
            ServerClient.CreateRequest("/ProfiNet/Sub/Module/GetHubByParentId", param).Success((hubObject) =>
            {
                log.Debug("数据库模块成功获取PROFIENT子模块集线器");
                hubJToken = hubObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取PROFIENT子模块集线器");
            }).Request();
            #region 验证数据
            // If there is no hub, no list lookup is made and the method returns null.
            if (hubJToken == null)
                goto End;
            #endregion
            // 召回数据
            string parentId = hubJToken.Value<string>("Id");
            // The key here is the hub's Id, not param. The submodule builder returns null for an
            // empty list, and that null passes straight through the final check.
            moduleListJArray = ModuleSerivce.GetModuleList(parentId);
            #endregion
            End:
            log.Debug("获取完成");

            return moduleListJArray != null && moduleListJArray.Count > 0 ? moduleListJArray : null;
        }
    }
}
