/*
 * Builds the system submodule hub for a parent key. The server returns the hub record, and the
 * hub's Id is then used to fetch its interface submodules and port submodules through two injected
 * builders. Each non-empty list is stored on the hub token under its own key. The hub is returned
 * even when both lists are absent, while a missing hub gives null and neither list is requested.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "ProfiNetSystemSubModuleHubBuilder", Type = typeof(IProfiNetSystemSubModuleHubBuilder))]
    public class ProfiNetSystemSubModuleHubBuilderImpl : IProfiNetSystemSubModuleHubBuilder
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ProfiNetInterfaceSubModuleBuilder")]
        public IProfiNetInterfaceSubModuleBuilder InterfaceSubModuleBuilder;

        [AppResource("ProfiNetPortSubModuleBuilder")]
        public IProfiNetPortSubModuleBuilder PortSubModuleBuilder;

        /// <summary>获取PROFINET系统子模块集线器</summary>
        /// <param name="param">数据表的外键编号，文本类型</param>
        public JToken GetHubByParentId(string param)
        {
            log.Debug("获取PROFINET系统子模块集线器...");

            JToken hubJToken = null;
            log.Debug("调用数据库模块获取PROFINET系统子模块集线器");
            // hubJToken stays null after an error or after a reply that is not a JToken.
            ServerClient.CreateRequest("/ProfiNet/System/Sub/Module/GetHubByParentId", param).Success((hubObject) =>
            {
                log.Debug("数据库模块成功获取PROFINET系统子模块集线器");
                hubJToken = hubObject as JToken;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取PROFINET系统子模块集线器");
            }).Request();
            #region 验证数据
            if (hubJToken == null)
                goto End;
            #endregion
            // The child lists are looked up by the hub's Id, not by param.
            string parentId = hubJToken.Value<string>("Id");
            #region 获取接口子模块列表
            JArray subModuleJArray = InterfaceSubModuleBuilder.GetModuleList(parentId);
            // The returned hub token is changed in place. For example, a hub with two interface
            // submodules and no ports gets only InterfaceSubModuleList.
            if (subModuleJArray != null && subModuleJArray.Count > 0)
                hubJToken["InterfaceSubModuleList"] = subModuleJArray;
            #endregion
            #region 获取端口子模块列表
            JArray portSubModuleArray = PortSubModuleBuilder.GetModuleList(parentId);
            if (portSubModuleArray != null && portSubModuleArray.Count > 0)
                hubJToken["PortSubModuleList"] = portSubModuleArray;
            #endregion
            End:
            log.Debug("获取完成");

            return hubJToken;
        }
    }
}
