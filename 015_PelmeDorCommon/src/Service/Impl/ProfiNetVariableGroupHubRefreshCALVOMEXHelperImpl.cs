/*
 * Forwards a global group update to the CALVOMEX endpoint of the event server; the hub refresh
 * service calls it with DataId, Name and Description.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "ProfiNetVariableGroupHubRefreshCALVOMEXHelper", Type = typeof(IProfiNetVariableGroupHubRefreshCALVOMEXHelper))]
    public class ProfiNetVariableGroupHubRefreshCALVOMEXHelperImpl : IProfiNetVariableGroupHubRefreshCALVOMEXHelper
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public void UpdateGroup(JToken param)
        {
            log.Debug("修改PROFINET变量分组集线器的全局分组...");

            log.Debug("调用全局变量管理模块修改PROFINET变量分组集线器的全局分组");
            // The token is sent as given. An error reply is only logged and the method returns
            // nothing, so callers cannot tell whether the update succeeded.
            ServerClient
            .CreateRequest("/CALVOMEX/UpdateGroup", param)
            .Success(_ =>
            {
                log.Debug("全局变量管理模块成功修改PROFINET变量分组集线器的全局分组");
            })
            .Error(ex =>
            {
                log.Error(ex, "全局变量管理模块未能成功修改PROFINET变量分组集线器的全局分组");
            })
            .Request();

            log.Debug("修改完成");
        }
    }
}
