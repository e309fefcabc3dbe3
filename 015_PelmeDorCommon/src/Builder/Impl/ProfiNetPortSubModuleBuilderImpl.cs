/*
 * Fetches the PROFINET port submodule rows for one parent key from the server and returns them as
 * they are, in the same shape as the interface submodule builder.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "ProfiNetPortSubModuleBuilder", Type = typeof(IProfiNetPortSubModuleBuilder))]
    public class ProfiNetPortSubModuleBuilderImpl : IProfiNetPortSubModuleBuilder
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>获取PROFINET端口子模块列表</summary>
        /// <param name="param">数据表的外键编号，文本类型</param>
        public JArray GetModuleList(string param)
        {
            log.Debug("获取PROFINET端口子模块列表...");

            log.Debug("调用数据库模块获取PROFINET端口子模块列表");
            JArray moduleJArray = null;
            // moduleJArray is only set in the Success callback, so an error or a payload that is
            // not an array leaves it null.
            ServerClient.CreateRequest("/View/ProfiNet/Port/Sub/GetModuleList", param).Success((moduleListObject) =>
            {
                log.Debug("数据库模块成功获取PROFINET端口子模块列表");
                moduleJArray = moduleListObject as JArray;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取PROFINET端口子模块列表");
            }).Request();
            log.Debug("获取完成");

            // An empty result also comes back as null. For example, a reply of [] gives null, not
            // an empty array.
            return moduleJArray != null && moduleJArray.Count > 0 ? moduleJArray : null;
        }
    }
}
