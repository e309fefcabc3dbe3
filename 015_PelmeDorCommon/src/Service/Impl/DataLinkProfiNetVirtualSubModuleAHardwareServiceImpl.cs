/*
 * Tags a copy of a submodule token as virtual. TGSDId takes the input's Id, IsVirtual is set to
 * true and IsFixed to false. FixedInSubSlots is kept when present or set to a default.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVirtualSubModuleAHardwareService", Type = typeof(IDataLinkProfiNetVirtualSubModuleAHardwareService))]
    public class DataLinkProfiNetVirtualSubModuleAHardwareServiceImpl : IDataLinkProfiNetVirtualSubModuleAHardwareService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET虚拟子模块...");
            string idStr = param.Value<string>("Id");
            string positionName = param.Value<string>("FixedInSubSlots");
            // A missing or empty FixedInSubSlots becomes "1", so the D service later finds a value
            // and does not drop this module.
            if (string.IsNullOrEmpty(positionName)) positionName = "1";
            JToken moduleJToken = param.DeepClone();
            moduleJToken["TGSDId"] = idStr;
            moduleJToken["IsVirtual"] = true;
            moduleJToken["IsFixed"] = false;
            moduleJToken["FixedInSubSlots"] = positionName;
            log.Debug("获取完成");
            return moduleJToken;
        }
    }
}
