/*
 * Creates a virtual port submodule record for a PROFINET module and reserves a position for it.
 * AddModule combines the request (ParentId, TGSDId, Name, Description) with one GSD port submodule
 * description (GSDId, TGSDId, PositionName, port settings, OrderNumber). When that description has
 * no TGSDId, it first resolves one from the database. It then builds the virtual name and
 * description and asks the database module to add the record, flagged as virtual and fixed. Once
 * an id comes back, it passes the id and PositionName to the position helper. The new id is
 * returned, or null when the lookup or the insert fails.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Text;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetVirtualPortSubModuleAService", Type = typeof(IDataLinkProfiNetVirtualPortSubModuleAService))]
    public class DataLinkProfiNetVirtualPortSubModuleAServiceImpl : IDataLinkProfiNetVirtualPortSubModuleAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetVirtualPortSubModulePositionDHelper")]
        public IDataLinkProfiNetVirtualPortSubModulePositionDHelper PositionHelper;

        public string AddModule(JToken addModuleParam, JToken moduleJToken)
        {
            log.Debug("添加PROFINET虚拟端口子模块...");
            string moduleId = null;
            {
                string parentId = addModuleParam.Value<string>("ParentId");
                string fileId = addModuleParam.Value<string>("FileId");
                string gsdId = addModuleParam.Value<string>("GSDId");
                string tGSDId = addModuleParam.Value<string>("TGSDId");
                string name = addModuleParam.Value<string>("Name");
                string description = addModuleParam.Value<string>("Description");
                // These values from moduleJToken are the port settings copied onto the new record.
                string pGSDId = moduleJToken.Value<string>("GSDId");
                string pTGSDId = moduleJToken.Value<string>("TGSDId");
                string positionName = moduleJToken.Value<string>("PositionName");
                string mauType = moduleJToken.Value<string>("MAUType");
                string transmissionRate = moduleJToken.Value<string>("TransmissionRate");
                bool monitor = moduleJToken.Value<bool>("Monitor");
                bool enableAutonegotiation = moduleJToken.Value<bool>("EnableAutonegotiation");
                int orderNumber = moduleJToken.Value<int>("OrderNumber");
                // When the description carries no TGSDId, the matching entry is looked up under
                // the request's TGSDId (sent as ParentId) with the description's GSDId, and that
                // entry's Id is used instead.
                if (string.IsNullOrEmpty(pTGSDId))
                {
                    log.Debug("调用数据库模块获取项目的GSD端口子模块");
                    JToken itemJToken = null;
                    {
                        JToken param = new JObject();
                        param["ParentId"] = tGSDId;
                        param["GSDId"] = pGSDId;
                        ServerClient
                        .CreateRequest("/Project/GSD/Port/Sub/GetModuleByGSDId", param)
                        .Success((itemObject) =>
                        {
                            log.Debug("数据库模块成功获取项目的GSD端口子模块");
                            itemJToken = itemObject as JToken;
                        })
                        .Error((ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取项目的GSD端口子模块");
                        })
                        .Request();
                    }
                    // A failed or empty lookup returns null before anything is added.
                    if (null == itemJToken)
                    {
                        log.Error("无法获取项目的GSD端口子模块");
                        goto End;
                    }
                    pTGSDId = itemJToken.Value<string>("Id");
                }

                // For example Name "Dev1" and PositionName "P1" give "Dev1_VPSMP1", and
                // Description "Main" gives "Main Virtual Port Sub Module(P1)". A null Name or
                // Description leaves the builder empty, so the result starts with the suffix.
                StringBuilder nameBuilder = new StringBuilder(name);
                nameBuilder.Append("_VPSM");
                nameBuilder.Append(positionName);
                string vPSMName = nameBuilder.ToString();

                StringBuilder vDescriptionBuilder = new StringBuilder(description);
                vDescriptionBuilder.Append(" Virtual Port Sub Module(");
                vDescriptionBuilder.Append(positionName);
                vDescriptionBuilder.Append(")");
                string vDescription = vDescriptionBuilder.ToString();

                log.Debug("调用数据库模块添加PROFINET虚拟端口子模块");
                {
                    JToken param = new JObject();
                    param["ParentId"] = parentId;
                    param["TGSDId"] = pTGSDId;
                    param["GSDId"] = pGSDId;
                    param["Name"] = vPSMName;
                    param["MAUType"] = mauType;
                    param["TransmissionRate"] = transmissionRate;
                    param["Monitor"] = monitor;
                    param["EnableAutonegotiation"] = enableAutonegotiation;
                    // Both flags are set on every record this method adds, and
                    // TransportProfiNetPortSubModuleService refuses to change the position of a
                    // submodule with either flag.
                    param["IsVirtual"] = true;
                    param["IsFixed"] = true;
                    param["OrderNumber"] = orderNumber;
                    param["Description"] = vDescription;

                    ServerClient
                    .CreateRequest("/ProfiNet/Port/Sub/AddModule", param)
                    .Success(moduleIdObject =>
                    {
                        log.Debug("数据库模块成功添加PROFINET虚拟端口子模块");
                        // A reply that is not a string leaves moduleId null, which the check below
                        // treats like a failed insert.
                        moduleId = moduleIdObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加PROFINET虚拟端口子模块");
                    })
                    .Request();
                }
                // When no id comes back, no position is allocated and null is returned.
                if (string.IsNullOrEmpty(moduleId))
                {
                    log.Error("无法添加PROFINET虚拟子模块");
                    goto End;
                }

                log.Debug("分配PROFINET虚拟端口子模块位置");
                {
                    // The position is chosen by PositionName under the same ParentId and bound to
                    // the new record through DataId.
                    JToken param = new JObject();
                    param["ParentId"] = parentId;
                    param["PositionName"] = positionName;
                    param["DataId"] = moduleId;
                    PositionHelper.AllocPosition(param);
                }

            }
            End:
            log.Debug("添加完成");
            // Null on each early exit, otherwise the id of the added submodule. AllocPosition
            // returns nothing, so the id is returned whatever the allocation did.
            return moduleId;
        }
    }
}
