/*
 * Creates a PROFINET slave device record and then builds the records that hang under it. AddDevice
 * reads the device fields from deviceJToken. When no TGSD id is supplied, it first fetches the GSD
 * access point over the event server and takes the TGSD id, DNS-compatible name and physical slots
 * from it. It then derives names and a description and asks the server to add the device. Only
 * when a device id comes back does it add the GSD file reference and allocate the position. It
 * then calls the injected services for the data length preset, Ethernet port, interface, both
 * sub-module hubs, module slot positions and modules, each with the new device id as ParentId. The
 * return values of these later steps are not checked, so the id is returned even if one of them
 * reports an error.
 */
using System;
using System.Text;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// 添加PROFINET从站设备服务A服务实现
    /// </summary>
    [AppService(Name = "DataLinkProfiNetSlaveDeviceAService", Type = typeof(IDataLinkProfiNetSlaveDeviceAService))]
    public class DataLinkProfiNetSlaveDeviceAServiceImpl : IDataLinkProfiNetSlaveDeviceAService
    {
        //a logger
        private static ILogger log = LogManager.GetCurrentClassLogger();

        //a server client
        [AppResource] public IEventServerClient ServerClient;

        //a language helper
        [AppResource("LanguageHelper")] public ILanguageHelper LanguageHelper;

        //a logger GUI
        [AppResource("LoggerGUI")] public ILoggerGUI LoggerGUI;

        //a position helper
        [AppResource("DataLinkProfiNetSlaveDevicePositionBDHelper")]
        public IDataLinkProfiNetSlaveDevicePositionBDHelper PositionHelper;

        //a data length preset service
        [AppResource("DataLinkProfiNetDataLengthPresetAService")]
        public IDataLinkProfiNetDataLengthPresetAService DataLengthPresetService;

        //a data length reference service
        [AppResource("DataLinkProfiNetDataLengthReferenceAService")]
        public IDataLinkProfiNetDataLengthReferenceAService DataLengthReferenceService;

        //an ETH service
        [AppResource("DataLinkProfiNetSlaveETHPortAService")]
        public IDataLinkProfiNetSlaveETHPortAService ETHService;

        //an interface service
        [AppResource("DataLinkProfiNetSlaveInterfaceAService")]
        public IDataLinkProfiNetSlaveInterfaceAService InterfaceService;

        //a system sub module hub service
        [AppResource("DataLinkProfiNetSystemSubModuleHubAService")]
        public IDataLinkProfiNetSystemSubModuleHubAService SystemSubModuleHubService;

        //a sub module hub service
        [AppResource("DataLinkProfiNetSubModuleHubAService")]
        public IDataLinkProfiNetSubModuleHubAService SubModuleHubService;

        //a module position helper
        [AppResource("DataLinkProfiNetModulePositionABHelper")]
        public IDataLinkProfiNetModulePositionABHelper ModulePositionHelper;

        //a module service
        [AppResource("DataLinkProfiNetModuleEService")]
        public IDataLinkProfiNetModuleEService ModuleService;

        /// <summary>
        /// 添加PROFINET从站设备
        /// </summary>
        /// <param name="addDeviceParam">添加设备参数参见
        /// <see cref="IDataLinkProfiNetSlaveDeviceCService.AddDevice"/></param>
        /// <param name="deviceJToken">设备，参考GSD设备接入点，参见
        /// <see cref="GSDAccessPoint"/></param>
        /// <returns>返回添加的设备Id，添加失败则返回null(String)</returns>
        public string AddDevice(JToken addDeviceParam, JToken deviceJToken)
        {
            // deviceId stays null until the add request's Success callback sets it, and it is
            // returned as it is on both early exits, so callers see null as failure.
            string deviceId = null;
            log.Debug("添加PROFINET从站设备...");

            //规划位置参数
            var parentId = addDeviceParam.Value<string>("ParentId");

            //设备参数
            var fileId = deviceJToken.Value<string>("FileId");
            // TGSDId, DNSCompatibleName and PhysicalSlots may be replaced below by the values from
            // the GSD lookup; the other fields are used as read.
            var gsdId = deviceJToken.Value<string>("GSDId");
            var tgsdId = deviceJToken.Value<string>("TGSDId");
            var dnsName = deviceJToken.Value<string>("DNSCompatibleName");
            var physicalSlots = deviceJToken.Value<string>("PhysicalSlots");
            var pnName = deviceJToken.Value<string>("PNName");
            var positionId = deviceJToken.Value<string>("PositionId");
            var positionName = deviceJToken.Value<string>("PositionName");
            var description = deviceJToken.Value<string>("Description");
            // These sub-tokens are handed unchanged to the matching services; the `as JArray`
            // casts give null when the field is missing or is not an array.
            JToken dataLengthPreset = deviceJToken["DataLengthPreset"];
            JToken eth = deviceJToken["ETH"];
            JToken profiNetInterface = deviceJToken["Interface"];
            JToken systemSubModuleHub = deviceJToken["SystemSubModuleHub"];
            JArray subModuleList = deviceJToken["SubModuleList"] as JArray;
            JArray moduleList = deviceJToken["ModuleList"] as JArray;

            // With no TGSD id, the access point is looked up by the file id (sent as ParentId) and
            // the GSD id, and its values override those read from deviceJToken.
            if (string.IsNullOrEmpty(tgsdId))
            {
                //获取GSD设备接入点项
                log.Debug("调用数据库模块获取项目的GSD设备接入点项");
                JToken itemJToken = null;
                JToken getDeviceParam = new JObject();
                getDeviceParam["ParentId"] = fileId;
                getDeviceParam["GSDId"] = gsdId;
                ServerClient.
                    CreateRequest("/Project/GSD/GetDeviceByGSDId", getDeviceParam).
                    Success(itemObject =>
                    {
                        log.Debug("数据库模块成功获取项目的GSD设备接入点项");
                        itemJToken = itemObject as JToken;
                    }).
                    Error(ex => { log.Error(ex, "数据库模块未能成功获取项目的GSD设备接入点项"); }).
                    Request();
                // itemJToken is still null if the request failed, the Success callback did not set
                // it, or the result was not a JToken; the method then stops before writing
                // anything.
                if (itemJToken == null)
                {
                    log.Error("无法获取项目的GSD设备接入点项");
                    log.Debug("添加完成");
                    return deviceId;
                }

                // The access point item's own Id becomes the TGSD id used for the device, hubs,
                // preset and modules.
                tgsdId = itemJToken.Value<string>("Id");
                dnsName = itemJToken.Value<string>("DNSCompatibleName");
                physicalSlots = itemJToken.Value<string>("PhysicalSlots");
            }

            //提示信息
            var formatMessage0 = LanguageHelper.Translate(
                "${ProfiNet.Component.Slave.Device.AddDevice}");
            // The translated text is a composite format string whose placeholder receives the
            // DNS-compatible name.
            var message0 = string.Format(formatMessage0, dnsName);
            //显示日志信息
            LoggerGUI.ShowMessage(message0);

            var t = positionName;
            var len = positionName.Length;
            // Positions shorter than two characters are left-padded with '0', so "3" becomes "03",
            // while "12" or "123" are kept unchanged.
            if (len < 2)
            {
                t = positionName.PadLeft(2, '0');
            }

            // tName and tPNName are built identically, so both are "PN03" for position "3"; tName
            // is also reused as the Name of the interface, both hubs and the module list.
            StringBuilder tNameBuilder = new StringBuilder("PN");
            tNameBuilder.Append(t);
            var tName = tNameBuilder.ToString();

            StringBuilder tPNNameBuilder = new StringBuilder("PN");
            tPNNameBuilder.Append(t);
            var tPNName = tPNNameBuilder.ToString();

            // An empty PNName defaults to the DNS name, an underscore and the unpadded position:
            // "dev" and "3" give "dev_3".
            if (string.IsNullOrEmpty(pnName))
            {
                StringBuilder tmpBuilder = new StringBuilder(dnsName);
                tmpBuilder.Append("_");
                tmpBuilder.Append(positionName);
                pnName = tmpBuilder.ToString();
            }

            // An empty description defaults to "ProfiNet Slave Device(3)" for position "3"; the
            // same text is passed on to the interface, hubs and modules.
            if (string.IsNullOrEmpty(description))
            {
                StringBuilder tDescriptionBuilder = new StringBuilder("ProfiNet Slave Device(");
                tDescriptionBuilder.Append(positionName);
                tDescriptionBuilder.Append(")");
                description = tDescriptionBuilder.ToString();
            }

            //添加PROFINET从站设备
            log.Debug("调用数据库模块添加PROFINET从站设备");
            // ParentId here is the planning parent from addDeviceParam; every child record created
            // later uses the new device id as its ParentId instead.
            JToken addDeviceJToken = new JObject();
            addDeviceJToken["ParentId"] = parentId;
            addDeviceJToken["FileId"] = fileId;
            addDeviceJToken["GSDId"] = gsdId;
            addDeviceJToken["TGSDId"] = tgsdId;
            addDeviceJToken["Name"] = tName;
            addDeviceJToken["PNId"] = tPNName;
            addDeviceJToken["PNName"] = pnName;
            addDeviceJToken["Description"] = description;
            ServerClient.
                CreateRequest("/ProfiNet/Slave/AddDevice", addDeviceJToken).
                Success(deviceIdObject =>
                {
                    log.Debug("数据库模块成功添加PROFINET从站设备");
                    // A result that is not a string also leaves deviceId null.
                    deviceId = deviceIdObject as string;
                }).
                Error(ex => { log.Error(ex, "数据库模块未能成功添加PROFINET从站设备"); }).
                Request();
            // Before this check, the method has written nothing except this add request; on
            // failure no child record is created.
            if (string.IsNullOrEmpty(deviceId))
            {
                log.Error("无法添加PROFINET从站设备");
                log.Debug("添加完成");
                return deviceId;
            }

            //添加GSD文件引用
            log.Debug("调用数据库模块添加项目的GSD文件引用");
            // The reference links the GSD file to the new device id; a failed request is only
            // logged, and the method carries on.
            JToken reference = new JObject();
            reference["FileId"] = fileId;
            reference["DataId"] = deviceId;
            ServerClient.
                CreateRequest("/Project/GSD/File/AddReference", reference).
                Success(_ => { log.Debug("数据库模块成功添加项目的GSD文件引用"); }).
                Error(ex => { log.Error(ex, "数据库模块未能成功添加项目的GSD文件引用"); }).
                Request();

            //规划位置
            JToken positionParam = new JObject();
            // The position is allocated under the planning parent with the device id as DataId;
            // the delete service frees it with the same ParentId/DataId pair.
            positionParam["ParentId"] = parentId;
            positionParam["DataId"] = deviceId;
            positionParam["PositionId"] = positionId;
            positionParam["PositionName"] = positionName;
            PositionHelper.AllocPosition(positionParam);

            //添加数据长度预设(数据长度集)
            JToken dataLengthPresetParam = new JObject();
            dataLengthPresetParam["ParentId"] = deviceId;
            dataLengthPresetParam["TGSDId"] = tgsdId;
            // A data length reference to the preset is added only when AddPreset returns a
            // non-empty id; otherwise the device gets no reference.
            var presetId = DataLengthPresetService.AddPreset(dataLengthPresetParam, dataLengthPreset);
            if (!string.IsNullOrEmpty(presetId))
            {
                JToken referenceParam = new JObject();
                referenceParam["ParentId"] = deviceId;
                referenceParam["DataId"] = presetId;
                DataLengthReferenceService.AddReference(referenceParam);
            }

            //添加以太网端口
            JToken ethParam = new JObject();
            ethParam["ParentId"] = deviceId;
            // eth is passed as read, even when deviceJToken has no ETH entry.
            ETHService.AddPort(ethParam, eth);

            //添加接口
            JToken interfaceParam = new JObject();
            interfaceParam["ParentId"] = deviceId;
            interfaceParam["Name"] = tName;
            interfaceParam["Description"] = description;
            InterfaceService.AddInterface(interfaceParam, profiNetInterface);

            //添加系统子模块集线器
            JToken systemSubModuleHubParam = new JObject();
            systemSubModuleHubParam["ParentId"] = deviceId;
            systemSubModuleHubParam["FileId"] = fileId;
            systemSubModuleHubParam["GSDId"] = gsdId;
            systemSubModuleHubParam["TGSDId"] = tgsdId;
            systemSubModuleHubParam["Name"] = tName;
            systemSubModuleHubParam["Description"] = description;
            // The system hub and the sub-module hub receive the same file, GSD, TGSD, name and
            // description; they differ only in the token passed, the SystemSubModuleHub object
            // versus the SubModuleList array.
            SystemSubModuleHubService.AddHub(systemSubModuleHubParam, systemSubModuleHub);

            //添加子模块集线器
            JToken subModuleHubParam = new JObject();
            subModuleHubParam["ParentId"] = deviceId;
            subModuleHubParam["FileId"] = fileId;
            subModuleHubParam["GSDId"] = gsdId;
            subModuleHubParam["TGSDId"] = tgsdId;
            subModuleHubParam["Name"] = tName;
            subModuleHubParam["Description"] = description;
            SubModuleHubService.AddHub(subModuleHubParam, subModuleList);

            //添加占位模块位置列表
            JToken modulePositionParam = new JObject();
            modulePositionParam["ParentId"] = deviceId;
            // PhysicalSlots is the string read from the device token or, when the lookup ran, from
            // the access point.
            modulePositionParam["PhysicalSlots"] = physicalSlots;
            // The slot position list is added before the module list.
            ModulePositionHelper.AddPositionList(modulePositionParam);

            //添加模块列表
            JToken moduleParam = new JObject();
            moduleParam["ParentId"] = deviceId;
            moduleParam["FileId"] = fileId;
            moduleParam["GSDId"] = gsdId;
            moduleParam["TGSDId"] = tgsdId;
            moduleParam["Name"] = tName;
            moduleParam["Description"] = description;
            ModuleService.AddModuleList(moduleParam, moduleList);

            log.Debug("添加完成");
            // Reaching this point means the device record exists; its id is returned whatever the
            // later steps reported.
            return deviceId;
        }
    }
}
