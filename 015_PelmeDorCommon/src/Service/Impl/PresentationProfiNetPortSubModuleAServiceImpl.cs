/*
 * Builds a display version of a PROFINET port submodule by adding details from its project GSD
 * entry. GetModule takes the entry id from the submodule's TGSDId and fetches the entry from the
 * business module. It returns a copy of the input with the entry's HardwareRelease,
 * SoftwareRelease, SerialNumber, Name and Info added, or null when the entry cannot be fetched.
 * The B and C presentation services build their results through this method.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "PresentationProfiNetPortSubModuleAService", Type = typeof(IPresentationProfiNetPortSubModuleAService))]
    public class PresentationProfiNetPortSubModuleAServiceImpl : IPresentationProfiNetPortSubModuleAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET端口子模块...");
            JToken presentationModuleJToken = null;
            {
                string tGSDId = param.Value<string>("TGSDId");

                log.Debug("调用业务模块获取项目的GSD端口子模块");
                JToken moduleJToken = null;
                ServerClient
                .CreateRequest("/Business/Project/GSD/Port/Sub/GetModule", tGSDId)
                .Success(moduleObject =>
                {
                    log.Debug("业务模块成功获取项目的GSD端口子模块");
                    moduleJToken = moduleObject as JToken;
                })
                .Error(ex =>
                {
                    log.Error(ex, "业务模块未能成功获取项目的GSD端口子模块");
                })
                .Request();

                // Null when the request errors or the reply is not a JToken. The caller then gets
                // null rather than the input without the added fields.
                if (null == moduleJToken)
                {
                    log.Error("无法获取项目的GSD端口子模块");
                    goto End;
                }

                string hardwareRelease = moduleJToken.Value<string>("HardwareRelease");
                string softwareRelease = moduleJToken.Value<string>("SoftwareRelease");
                string serialNumber = moduleJToken.Value<string>("SerialNumber");
                string gsdName = moduleJToken.Value<string>("Name");
                string gsdInfo = moduleJToken.Value<string>("Info");
                // DeepClone keeps the caller's token unchanged. The entry's Name and Info are
                // stored as GSDName and GSDInfo, so they do not overwrite the submodule's own
                // Name.
                presentationModuleJToken = param.DeepClone();
                presentationModuleJToken["HardwareRelease"] = hardwareRelease;
                presentationModuleJToken["SoftwareRelease"] = softwareRelease;
                presentationModuleJToken["SerialNumber"] = serialNumber;
                presentationModuleJToken["GSDName"] = gsdName;
                presentationModuleJToken["GSDInfo"] = gsdInfo;
            }
            End:
            log.Debug("获取完成");
            return presentationModuleJToken;
        }
    }
}
