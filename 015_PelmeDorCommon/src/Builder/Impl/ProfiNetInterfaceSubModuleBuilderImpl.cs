/*
 * Fetches the PROFINET interface submodule rows for one parent key from the server and returns
 * them as a JSON array, without adding anything to them.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "ProfiNetInterfaceSubModuleBuilder", Type = typeof(IProfiNetInterfaceSubModuleBuilder))]
    public class ProfiNetInterfaceSubModuleBuilderImpl : IProfiNetInterfaceSubModuleBuilder
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>获取PROFINET接口子模块列表</summary>
        /// <param name="param">数据表的外键编号，文本类型</param>
        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET接口子模块列表...");

            log.Debug("调用数据库模块获取PROFINET接口子模块列表");
            JArray moduleJArray = null;
            // moduleJArray is only set inside the Success callback, so a failed request, or a
            // reply that is not a JArray, leaves it null.
            ServerClient.CreateRequest("/View/ProfiNet/Interface/Sub/GetModuleList", param).Success((moduleListObject) =>
            {
                log.Debug("数据库模块成功获取PROFINET接口子模块列表");
                moduleJArray = moduleListObject as JArray;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取PROFINET接口子模块列表");
            }).Request();
            log.Debug("获取完成");

            // An empty array is turned into null, so callers get the same null for a failed
            // request, a wrong payload type and an empty result.
            return moduleJArray != null && moduleJArray.Count > 0 ? moduleJArray : null;
        }
    }
}
