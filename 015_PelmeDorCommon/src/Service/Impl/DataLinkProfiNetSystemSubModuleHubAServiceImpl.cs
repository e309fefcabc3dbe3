/*
 * Creates a PROFINET system sub-module hub record together with its sub-slot positions, interface
 * sub-modules and port sub-modules. If the caller passes no hub description, one is fetched from
 * the hardware configuration endpoint. The hub's fields are then posted to the database endpoint.
 * The returned hub id becomes the ParentId for the position helper and for the two sub-module
 * services, so the children are only created once the hub is stored. Remote failures are logged
 * and never thrown, so the caller learns the outcome only from the logs.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "DataLinkProfiNetSystemSubModuleHubAService", Type = typeof(IDataLinkProfiNetSystemSubModuleHubAService))]
    public class DataLinkProfiNetSystemSubModuleHubAServiceImpl : IDataLinkProfiNetSystemSubModuleHubAService
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected by the AppResource attribute; every remote request this class makes goes
        /// through this client.
        /// </summary>
        [AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        [AppResource("DataLinkProfiNetSystemSubModuleHubPositionBHelper")]
        public IDataLinkProfiNetSystemSubModuleHubPositionBHelper PositionHelper;

        [AppResource("DataLinkProfiNetInterfaceSubModuleCService")]
        public IDataLinkProfiNetInterfaceSubModuleCService InterfaceSubModuleService;

        [AppResource("DataLinkProfiNetPortSubModuleEService")]
        public IDataLinkProfiNetPortSubModuleEService PortSubModuleService;

        /// <summary>
        /// addHubParam supplies ParentId, FileId, GSDId, TGSDId, Name and Description; hubJToken is
        /// the hub description and may be null, in which case it is looked up first.
        /// </summary>
        public void AddHub(JToken addHubParam, JToken hubJToken)
        {
            log.Debug("添加PROFINET系统子模块集线器...");

            string parentId = addHubParam.Value<string>("ParentId");
            string fileId = addHubParam.Value<string>("FileId");
            string gsdId = addHubParam.Value<string>("GSDId");
            string tgsdId = addHubParam.Value<string>("TGSDId");
            string name = addHubParam.Value<string>("Name");
            string description = addHubParam.Value<string>("Description");

            // Get hub
            if (hubJToken == null)
            {
                log.Debug("调用硬件配置模块获取PROFINET系统子模块集线器");
                // The lookup sends tgsdId as its parameter. hubJToken is assigned inside Success
                // and is read by the null check right after Request returns, so the code relies on
                // the callback having run by then; a non-JToken result becomes null through "as",
                // and then the whole add is skipped.
                ServerClient.CreateRequest("/Hardware/ProfiNet/System/Sub/Module/GetHubByParentId", tgsdId)
                    .Success(hubObject =>
                    {
                        log.Debug("硬件配置模块成功获取PROFINET系统子模块集线器");
                        hubJToken = hubObject as JToken;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "硬件配置模块未能成功获取PROFINET系统子模块集线器");
                    })
                    .Request();
            }

            // Add hub
            if (hubJToken != null)
            {
                bool prioritizedStartup = hubJToken.Value<bool>("PrioritizedStartup");
                bool useIECV22LLDPMode = hubJToken.Value<bool>("UseIECV22LLDPMode");
                bool optionalIODevice = hubJToken.Value<bool>("OptionalIODevice");
                // "as JArray" yields null when a key is missing or is not an array; the position
                // helper then fetches the sub-slot list itself.
                JArray interfaceSubModuleList = hubJToken["InterfaceSubModuleList"] as JArray;
                JArray portSubModuleList = hubJToken["PortSubModuleList"] as JArray;
                JArray subSlotList = hubJToken["SubSlotList"] as JArray;

                log.Debug("调用数据库模块添加PROFINET系统子模块集线器");
                string hubId = null;
                // Only the three flags and the caller's identity fields go into the hub record;
                // the child lists are handed to their own services afterwards.
                JToken addHubParam_ = new JObject();
                addHubParam_["ParentId"] = parentId;
                addHubParam_["FileId"] = fileId;
                addHubParam_["GSDId"] = gsdId;
                addHubParam_["TGSDId"] = tgsdId;
                addHubParam_["PrioritizedStartup"] = prioritizedStartup;
                addHubParam_["UseIECV22LLDPMode"] = useIECV22LLDPMode;
                addHubParam_["OptionalIODevice"] = optionalIODevice;
                addHubParam_["Name"] = name;
                addHubParam_["Description"] = description;
                ServerClient.CreateRequest("/ProfiNet/System/Sub/Module/AddHub", addHubParam_)
                    .Success(hubIdObject =>
                    {
                        log.Debug("数据库模块成功添加PROFINET系统子模块集线器");
                        hubId = hubIdObject as string;
                    })
                    .Error(ex =>
                    {
                        log.Error(ex, "数据库模块未能成功添加PROFINET系统子模块集线器");
                    })
                    .Request();
                // A null or empty id means the database request failed or returned no string;
                // jumping to EndAdd skips every child insert, since they would have no parent.
                if (string.IsNullOrEmpty(hubId))
                {
                    log.Error("无法添加PROFINET系统子模块集线器");
                    goto EndAdd;
                }

                // Add position
                JToken addPositionParam = new JObject();
                // TGSDId is passed along so the position helper can fetch the sub-slot list when
                // subSlotList is null or empty.
                addPositionParam["ParentId"] = hubId;
                addPositionParam["TGSDId"] = tgsdId;
                PositionHelper.AddPositionList(addPositionParam, subSlotList);

                // Add sub modules
                JToken interfaceSubModuleParam = new JObject();
                // Interface and port sub-modules get the same identity fields as the hub, with
                // only ParentId changed to the new hub id.
                interfaceSubModuleParam["ParentId"] = hubId;
                interfaceSubModuleParam["FileId"] = fileId;
                interfaceSubModuleParam["GSDId"] = gsdId;
                interfaceSubModuleParam["TGSDId"] = tgsdId;
                interfaceSubModuleParam["Name"] = name;
                interfaceSubModuleParam["Description"] = description;
                InterfaceSubModuleService.AddModuleList(interfaceSubModuleParam, interfaceSubModuleList);

                JToken portSubModuleParam = new JObject();
                portSubModuleParam["ParentId"] = hubId;
                portSubModuleParam["FileId"] = fileId;
                portSubModuleParam["GSDId"] = gsdId;
                portSubModuleParam["TGSDId"] = tgsdId;
                portSubModuleParam["Name"] = name;
                portSubModuleParam["Description"] = description;
                PortSubModuleService.AddModuleList(portSubModuleParam, portSubModuleList);
            }

        // Reached on success, on a failed hub insert, and when no hub description could be
        // obtained.
        EndAdd:
            log.Debug("添加完成");
        }
    }
}
