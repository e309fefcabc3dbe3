/*
 * Turns a submodule JSON record into a fixed-submodule entry: GetModule deep-copies the input,
 * copies its Id into TGSDId, and marks the copy IsVirtual false and IsFixed true.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetFixedSubModuleAHardwareService", Type = typeof(IDataLinkProfiNetFixedSubModuleAHardwareService))]
    public class DataLinkProfiNetFixedSubModuleAHardwareServiceImpl: IDataLinkProfiNetFixedSubModuleAHardwareService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET固定子模块...");
            string idStr = param.Value<string>("Id");
            // Working on a clone leaves the caller's token untouched; any of these keys already
            // present in the input are overwritten on the copy.
            JToken moduleJToken = param.DeepClone();
            moduleJToken["TGSDId"] = idStr;
            moduleJToken["IsVirtual"] = false;
            moduleJToken["IsFixed"] = true;
            log.Debug("获取完成");
            return moduleJToken;
        }
    }
}
