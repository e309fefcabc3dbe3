/*
 * Adds an interface submodule under a parent and claims a named position for it. Parent context
 * comes from addModuleParam and the submodule's own data comes from moduleJToken. When the
 * submodule has no TGSDId, it is first resolved by a GSDId lookup. The code then builds a name
 * and, if needed, a description, and sends the add request. A returned id is passed to the
 * position helper for allocation. The method returns the new id, or null when the lookup or the
 * add yields nothing.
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
    [AppService(Name = "DataLinkProfiNetInterfaceSubModuleAService", Type = typeof(IDataLinkProfiNetInterfaceSubModuleAService))]
    public class DataLinkProfiNetInterfaceSubModuleAServiceImpl : IDataLinkProfiNetInterfaceSubModuleAService
    {
        /// <summary>
        /// Bus client that sends every lookup and add request in this service.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Allocates a position to the new submodule once the add request has returned an id.
        /// </summary>
        [AppResource("DataLinkProfiNetInterfaceSubModulePositionDHelper")]
        public IDataLinkProfiNetInterfaceSubModulePositionDHelper PositionHelper;

        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns the new submodule id, or null if the TGSDId lookup fails or the add request
        /// gives back no string id.
        /// </summary>
        public string AddModule(JToken addModuleParam, JToken moduleJToken)
        {
            log.Debug("添加PROFINET接口子模块...");

            string dapiId = addModuleParam.Value<string>("ParentId");
            string fileId = addModuleParam.Value<string>("FileId");
            string gsdId = addModuleParam.Value<string>("GSDId");
            string tgsdId = addModuleParam.Value<string>("TGSDId");
            string name = addModuleParam.Value<string>("Name");
            string description = addModuleParam.Value<string>("Description");

            string iSubmoduleGSDId = moduleJToken.Value<string>("GSDId");
            string iSubmoduleTGSDId = moduleJToken.Value<string>("TGSDId");
            string iSubmodulePositionName = moduleJToken.Value<string>("PositionName");
            string iSubmoduleSendClock = moduleJToken.Value<string>("SendClock");
            string iSubmoduleUpdateTimeMode = moduleJToken.Value<string>("UpdateTimeMode");
            string iSubmoduleUpdateTimeValue = moduleJToken.Value<string>("UpdateTimeValue");
            int iSubmoduleOrderNumber = moduleJToken.Value<int>("OrderNumber");
            string iSubmodulePositionId = moduleJToken.Value<string>("PositionId");
            string iSubmoduleDescription = moduleJToken.Value<string>("Description");

            // A missing TGSDId is looked up by GSDId among the entries under the parent's TGSDId
            // (tgsdId). If that lookup fails, the method returns null before anything is added.
            if (string.IsNullOrEmpty(iSubmoduleTGSDId))
            {
                log.Debug("调用数据库模块获取项目的GSD接口子模块");

                JToken itemJToken = null;
                {
                    JToken nGetModuleParam = new JObject();
                    nGetModuleParam["ParentId"] = tgsdId;
                    nGetModuleParam["GSDId"] = iSubmoduleGSDId;

                    // itemJToken is set only inside the Success callback and is checked right
                    // after Request(), so the callback must have run by then. An error leaves it
                    // null.
                    ServerClient.CreateRequest("/Project/GSD/Interface/Sub/GetModuleByGSDId", nGetModuleParam)
                        .Success((object itemObject) =>
                        {
                            log.Debug("数据库模块成功获取项目的GSD接口子模块");
                            itemJToken = itemObject as JToken;
                        })
                        .Error((Exception ex) =>
                        {
                            log.Error(ex, "数据库模块未能成功获取项目的GSD接口子模块");
                        })
                        .Request();
                }

                if (itemJToken == null)
                {
                    log.Error("无法获取项目的GSD接口子模块");
                    log.Debug("添加完成");
                    return null;
                }

                // Only the Id of the found entry is used. It replaces the empty TGSDId sent in the
                // add request below.
                iSubmoduleTGSDId = itemJToken.Value<string>("Id");
            }

            // Name example: Name "Dev1" with PositionName "X1" gives "Dev1_ISMX1". A null Name
            // gives "_ISMX1".
            StringBuilder nameSB = new StringBuilder(name);
            nameSB.Append("_ISM");
            nameSB.Append(iSubmodulePositionName);
            string iSubmoduleName = nameSB.ToString();

            // A description supplied with the submodule is kept as is. Otherwise, "Dev1 desc" with
            // position "X1" becomes "Dev1 desc Interface Sub Module(X1)".
            if (string.IsNullOrEmpty(iSubmoduleDescription))
            {
                StringBuilder descriptionSB = new StringBuilder(description);
                descriptionSB.Append(" Interface Sub Module(");
                descriptionSB.Append(iSubmodulePositionName);
                descriptionSB.Append(")");
                iSubmoduleDescription = descriptionSB.ToString();
            }

            log.Debug("调用数据库模块添加PROFINET接口子模块");
            string moduleId = null;
            {
                JToken nModuleAddParam = new JObject();
                // The new entry hangs under the parent id (dapiId), not under the tgsdId used for
                // the lookup above.
                nModuleAddParam["ParentId"] = dapiId;
                nModuleAddParam["TGSDId"] = iSubmoduleTGSDId;
                nModuleAddParam["GSDId"] = iSubmoduleGSDId;
                nModuleAddParam["Name"] = iSubmoduleName;
                nModuleAddParam["SendClock"] = iSubmoduleSendClock;
                nModuleAddParam["UpdateTimeMode"] = iSubmoduleUpdateTimeMode;
                nModuleAddParam["UpdateTimeValue"] = iSubmoduleUpdateTimeValue;
                nModuleAddParam["OrderNumber"] = iSubmoduleOrderNumber;
                nModuleAddParam["Description"] = iSubmoduleDescription;

                ServerClient.CreateRequest("/ProfiNet/Interface/Sub/AddModule", nModuleAddParam)
                    .Success((object moduleIdObject) =>
                    {
                        log.Debug("数据库模块成功添加PROFINET接口子模块");
                        // A result that is not a string leaves moduleId null, which the check
                        // below treats as a failed add.
                        moduleId = moduleIdObject as string;
                    })
                    .Error((Exception ex) =>
                    {
                        log.Error(ex, "数据库模块未能成功添加PROFINET接口子模块");
                    })
                    .Request();
            }

            // A failed add skips position allocation, and the null or empty id is returned.
            if (string.IsNullOrEmpty(moduleId))
            {
                log.Error("无法添加PROFINET接口子模块");
            }
            else
            {
                log.Debug("分配PROFINET虚拟端口子模块位置");
                JToken pallocPositionParam = new JObject();
                pallocPositionParam["ParentId"] = dapiId;
                pallocPositionParam["PositionName"] = iSubmodulePositionName;
                pallocPositionParam["DataId"] = moduleId;
                // The allocation result is not checked, so the id is returned even when the
                // position was already occupied and nothing was assigned.
                PositionHelper.AllocPosition(pallocPositionParam);
            }

            log.Debug("添加完成");

            return moduleId;
        }
    }
}
