/*
 * Creates a physical port submodule record and then assigns it a position. When the module token
 * has no TGSDId, the method first looks that id up through the event server, using FileId and
 * GSDId. If the lookup finds nothing, nothing is added and null is returned. Otherwise it builds
 * the submodule's name and description from the parent's values and the position name, then sends
 * the add request. If the request returns a non-empty id, it passes ParentId, PositionId,
 * PositionName and that id to PositionHelper.AllocPosition. The method returns the new id, or null
 * if any step fails.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// Registered under the name that the PortSubModuleA and PortSubModuleC services inject for
    /// their physical-port path.
    /// </summary>
    [AppService(Name = "DataLinkProfiNetPhysicalPortSubModuleAService", Type = typeof(IDataLinkProfiNetPhysicalPortSubModuleAService))]
    public class DataLinkProfiNetPhysicalPortSubModuleAServiceImpl : IDataLinkProfiNetPhysicalPortSubModuleAService
    {
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Resolved by registered name; this helper finds the target position and links it to the
        /// newly created id.
        /// </summary>
        [AppResource("DataLinkProfiNetPhysicalPortSubModulePositionDHelper")]
        public IDataLinkProfiNetPhysicalPortSubModulePositionDHelper PositionHelper;

        private static Logger log = LogManager.GetCurrentClassLogger();

        public string AddModule(JToken addModuleParam, JToken moduleJToken)
        {
            log.Debug("添加PROFINET物理端口子模块...");

            string moduleId = null;

            // These values describe the parent device, and a missing key reads as null. FileId
            // scopes the lookup below, and Name and Description seed the submodule's own name and
            // description.
            string parentId = addModuleParam.Value<string>("ParentId");
            string fileId = addModuleParam.Value<string>("FileId");
            string gsdId = addModuleParam.Value<string>("GSDId");
            string tgsdId = addModuleParam.Value<string>("TGSDId");
            string name = addModuleParam.Value<string>("Name");
            string desc = addModuleParam.Value<string>("Description");

            // These are the submodule's own GSDId and TGSDId, which are separate from the parent
            // ids read above. Only these two are sent with the add request.
            string gsdPSMId = moduleJToken.Value<string>("GSDId");
            string tgsdPSMId = moduleJToken.Value<string>("TGSDId");

            string positionId = moduleJToken.Value<string>("PositionId");
            string positionName = moduleJToken.Value<string>("PositionName");

            string mauType = moduleJToken.Value<string>("MAUType");

            string transmissionRate = moduleJToken.Value<string>("TransmissionRate");

            // Missing boolean or integer keys read as false or 0 rather than throwing.
            bool monitor = moduleJToken.Value<bool>("Monitor");

            bool enableAutonegotiation = moduleJToken.Value<bool>("EnableAutonegotiation");

            bool isFixed = moduleJToken.Value<bool>("IsFixed");

            int orderNumber = moduleJToken.Value<int>("OrderNumber");

            // Stays true when TGSDId is supplied. Only a failed lookup clears it, which skips the
            // add and leaves moduleId null.
            bool gsdFound = true;

            if (string.IsNullOrEmpty(tgsdPSMId))
            {
                {
                    log.Debug("调用数据库模块获取项目的GSD端口子模块");

                    JToken itemJToken = null;

                    void successAction(object itemObject)
                    {
                        log.Debug("数据库模块成功获取项目的GSD端口子模块");
                        itemJToken = itemObject as JToken;
                    }
                    void errorAction(System.Exception ex) => log.Error(ex, "数据库模块未能成功获取项目的GSD端口子模块");

                    JToken param = new JObject();
                    // The lookup is scoped by FileId, sent under the key ParentId, together with
                    // the submodule's GSDId.
                    param["ParentId"] = fileId;
                    param["GSDId"] = gsdPSMId;
                    ServerClient.CreateRequest("/Project/GSD/Port/Sub/GetModuleByGSDId", param).Success(successAction).Error(errorAction).Request();

                    // itemJToken is checked straight after Request(). Unless the success callback
                    // has set it to a JToken, the lookup counts as failed, and that includes the
                    // case where the error callback ran.
                    if (itemJToken == null)
                    {
                        log.Error("无法获取项目的GSD端口子模块");
                        gsdFound = false;
                    }
                    else
                    {
                        tgsdPSMId = itemJToken.Value<string>("Id");
                    }
                }
            }

            if (gsdFound)
            {
                // With Name "Dev1" and PositionName "P1" this gives "Dev1_PSMP1". A null Name
                // gives just "_PSMP1".
                StringBuilder nameSB = new StringBuilder(name);
                nameSB.Append("_PSM");
                nameSB.Append(positionName);
                string psmName = nameSB.ToString();

                // With Description "IO" and PositionName "P1" this gives "IO Port Sub Module(P1)".
                StringBuilder descSB = new StringBuilder(desc);
                descSB.Append(" Port Sub Module(");
                descSB.Append(positionName);
                descSB.Append(")");
                string psmDesc = descSB.ToString();

                {
                    log.Debug("调用数据库模块添加PROFINET物理端口子模块");

                    void successAction(object moduleIdObject)
                    {
                        log.Debug("数据库模块成功添加PROFINET物理端口子模块");
                        moduleId = moduleIdObject as string;
                    }
                    void errorAction(System.Exception ex) => log.Error(ex, "数据库模块未能成功添加PROFINET物理端口子模块");

                    JToken param = new JObject();
                    param["ParentId"] = parentId;
                    param["TGSDId"] = tgsdPSMId;
                    param["GSDId"] = gsdPSMId;
                    param["Name"] = psmName;
                    param["MAUType"] = mauType;
                    param["TransmissionRate"] = transmissionRate;
                    param["Monitor"] = monitor;
                    param["EnableAutonegotiation"] = enableAutonegotiation;
                    // Set to false as a literal, because this service creates physical submodules
                    // only; virtual ones are routed to a separate service.
                    param["IsVirtual"] = false;
                    param["IsFixed"] = isFixed;
                    param["OrderNumber"] = orderNumber;
                    param["Description"] = psmDesc;
                    ServerClient.CreateRequest("/ProfiNet/Port/Sub/AddModule", param).Success(successAction).Error(errorAction).Request();
                }

                // An empty result, or one that is not a string, counts as failure, so no position
                // is claimed for it.
                if (string.IsNullOrEmpty(moduleId))
                {
                    log.Error("无法添加PROFINET物理端口子模块");
                }
                else
                {
                    log.Debug("分配PROFINET物理端口子模块位置");
                    // Allocation has to follow the add because it needs the new id as DataId.
                    // PositionId may be empty, and in that case the helper looks the position up
                    // by name under ParentId.
                    JToken param = new JObject();
                    param["ParentId"] = parentId;
                    param["PositionId"] = positionId;
                    param["PositionName"] = positionName;
                    param["DataId"] = moduleId;
                    PositionHelper.AllocPosition(param);
                }
            }

            log.Debug("添加完成");

            return moduleId;
        }
    }
}
