/*
 * Builds a display record for one PROFINET interface submodule from the stored record it is given.
 * It copies the record and adds the PositionId and PositionName of the position that names this
 * record's Id as its DataId under the same ParentId. It then adds release, serial number, name and
 * info from the project GSD interface submodule found by the record's TGSDId. Either lookup can
 * fail independently; the missing fields are then left out, an error is logged, and the partial
 * copy is still returned.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "TransportProfiNetInterfaceSubModuleAService", Type = typeof(ITransportProfiNetInterfaceSubModuleAService))]
    public class TransportProfiNetInterfaceSubModuleAServiceImpl : ITransportProfiNetInterfaceSubModuleAService
    {
        [AppResource]
        public IEventServerClient ServerClient;
        [AppResource(Name = "TransportProfiNetInterfaceSubModulePositionHelper")]
        public ITransportProfiNetInterfaceSubModulePositionHelper PositionHelper;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public JToken GetModule(JToken param)
        {
            log.Debug("获取PROFINET接口子模块...");

            // Working on a deep copy leaves the caller's token unchanged, for example an entry
            // inside a list that is being iterated.
            JToken moduleJToken = param.DeepClone();

            //获取物理子模块的位置
            string parentId = param.Value<string>("ParentId");
            string dataId = param.Value<string>("Id");
            JToken getPositionParam = new JObject();
            getPositionParam["ParentId"] = parentId;
            getPositionParam["DataId"] = dataId;
            // This is the reverse of allocation: it finds the position that holds this record's Id
            // as its DataId.
            JToken positionJToken = PositionHelper.GetPositionByDataId(getPositionParam);
            if (positionJToken != null)
            {
                string positionId = positionJToken.Value<string>("Id");
                string positionName = positionJToken.Value<string>("Name");
                moduleJToken["PositionId"] = positionId;
                moduleJToken["PositionName"] = positionName;
            }
            else
            {
                log.Error("无法获取PROFINET接口子模块的位置");
            }

            //调用业务模块获取项目的GSD接口子模块
            string tGSDId = param.Value<string>("TGSDId");
            log.Debug("调用业务模块获取项目的GSD接口子模块");
            // Stays null on a failed request or a reply that is not a JToken, which skips the GSD
            // fields below.
            JToken tGSDModuleJToken = null;
            ServerClient
                .CreateRequest("/Business/Project/GSD/Interface/Sub/GetModule", tGSDId)
                .Success((tGSDModuleObject) =>
                {
                    log.Debug("业务模块成功获取项目的GSD接口子模块");
                    tGSDModuleJToken = tGSDModuleObject as JToken;
                })
                .Error((ex) =>
                {
                    log.Error(ex, "业务模块未能成功获取项目的GSD接口子模块");
                })
                .Request();
            if (tGSDModuleJToken != null)
            {
                //获取GSD配置
                string hardwareRelease = tGSDModuleJToken.Value<string>("HardwareRelease");
                string softwareRelease = tGSDModuleJToken.Value<string>("SoftwareRelease");
                string serialNumber = tGSDModuleJToken.Value<string>("SerialNumber");
                string gsdName = tGSDModuleJToken.Value<string>("Name");
                string gsdInfo = tGSDModuleJToken.Value<string>("Info");
                // The GSD name and info are stored as GSDName and GSDInfo, so they do not replace
                // any Name or Info already in the copy.
                moduleJToken["HardwareRelease"] = hardwareRelease;
                moduleJToken["SoftwareRelease"] = softwareRelease;
                moduleJToken["SerialNumber"] = serialNumber;
                moduleJToken["GSDName"] = gsdName;
                moduleJToken["GSDInfo"] = gsdInfo;
            }
            else
            {
                log.Error("无法获取项目的GSD接口子模块");
            }

            log.Debug("获取完成");
            return moduleJToken;
        }
    }
}
