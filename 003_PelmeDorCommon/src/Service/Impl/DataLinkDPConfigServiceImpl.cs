/*
 * Creates, deletes and refreshes a DP configuration and hands the devices under it to the injected
 * device service. AddConfig stores the configuration, fetches the device templates of its
 * configuration template, and passes them to the device service. The new config id becomes their
 * parent, and the parent block ids, group, variable name and description pass through unchanged.
 * DeleteConfig removes the devices before the configuration record. FlushConfig re-runs the device
 * refresh for the devices currently stored under a config id.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    /// <summary>
    /// DP配置服务
    /// </summary>
    [AppService(
        Names = new string[] { "DataLinkDPConfigService" },
        Types = new System.Type[] { typeof(IDataLinkDPConfigService) }
    )]
    public class DataLinkDPConfigServiceImpl : IDataLinkDPConfigService
    {
        [AppResource]
        public IEventServerClient ServerClient = null;

        // Resolved by service name; AddConfig, DeleteConfig and FlushConfig forward their device
        // work to it.
        [AppResource("DataLinkDPDeviceService")]
        public IDataLinkDPDeviceService DeviceService = null;

        private static Logger log = NLog.LogManager.GetCurrentClassLogger();

        // Returns the new config id, or null when the database did not return a string id.
        // Template lookup failures are only logged, so the id is still returned with no devices
        // added.
        public string AddConfig(JToken addConfigParam, JToken configTemplateJToken)
        {
            log.Debug("添加DP配置...");
            string parentId = addConfigParam.Value<string>("ParentId");
            string parentIMBlockId = addConfigParam.Value<string>("ParentIMBlockId");
            string parentQMBlockId = addConfigParam.Value<string>("ParentQMBlockId");
            string parentGGroupName = addConfigParam.Value<string>("ParentGGroupName");
            string parentGVariableName = addConfigParam.Value<string>("ParentGVariableName");
            string parentDescription = addConfigParam.Value<string>("ParentDescription");
            string configTemplateId = configTemplateJToken.Value<string>("Id");
            // TargeFileName from the template becomes the stored configuration Name.
            string configTargetFileName = configTemplateJToken.Value<string>("TargeFileName");
            int configDeviceCount = configTemplateJToken.Value<int>("DeviceCount");

            log.Debug("调用数据库模块添加DP配置");
            string configId = null;
            JToken addDPConfigJToken = new JObject();
            addDPConfigJToken["ParentId"] = parentId;
            addDPConfigJToken["ConfigTemplateId"] = configTemplateId;
            addDPConfigJToken["Name"] = configTargetFileName;
            addDPConfigJToken["DeviceCount"] = configDeviceCount;

            ServerClient.CreateRequest("/DP/AddConfig", addDPConfigJToken)
            .Success((configIdObject) =>
            {
                log.Debug("数据库模块成功添加DP配置");
                configId = configIdObject as string;
            })
            .Error((ex) =>
            {
                // Only logged; configId stays null and no devices are added.
                log.Error(ex, "数据库模块未能成功添加DP配置");
            })
            .Request();

            if (configId == null)
            {
                return configId;
            }

            log.Debug("调用数据模块获取DP设备模板列表");
            JArray deviceJArray = null;

            ServerClient.CreateRequest("/DP/Template/GetDeviceList", configTemplateId)
            .Success((deviceListObject) =>
            {
                log.Debug("数据模块成功获取DP设备模板列表");
                deviceJArray = deviceListObject as JArray;
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据模块未能成功获取DP设备模板列表");
            })
            .Request();

            // A null or empty device template list adds nothing. The caller's parent names are
            // passed on unchanged, and each device then extends them with its own type and
            // position.
            if (deviceJArray != null && deviceJArray.Count > 0)
            {
                JToken addDPDeviceListJToken = new JObject();
                addDPDeviceListJToken["ParentId"] = configId;
                addDPDeviceListJToken["ParentIMBlockId"] = parentIMBlockId;
                addDPDeviceListJToken["ParentQMBlockId"] = parentQMBlockId;
                addDPDeviceListJToken["ParentGGroupName"] = parentGGroupName;
                addDPDeviceListJToken["ParentGVariableName"] = parentGVariableName;
                addDPDeviceListJToken["ParentDescription"] = parentDescription;

                DeviceService.AddDeviceList(addDPDeviceListJToken, deviceJArray);
            }
            return configId;
        }

        // param serves both as the filter for the device list and as the config to delete. Devices
        // are removed first, and DeleteDeviceList's lookup error handler throws, so a failed
        // lookup can stop the config delete from being sent. A config delete error is only logged.
        public void DeleteConfig(string param)
        {
            log.Debug("删除DP配置...");

            DeviceService.DeleteDeviceList(param);

            log.Debug("调用数据库模块删除DP配置");

            ServerClient.CreateRequest("/DP/DeleteConfig", param)
            .Success((object _) =>
            {
                log.Debug("数据库模块成功删除DP配置");
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功删除DP配置");
            })
            .Request();

            log.Debug("删除完成");
        }

        // Needs ConfigId plus the parent group name, variable name and description. The devices
        // stored under the config are refreshed with these, and the config record itself is not
        // changed. A failed lookup is only logged, and an empty lookup refreshes nothing.
        public void FlushConfig(JToken param)
        {
            log.Debug("刷新DP配置...");
            string configId = param.Value<string>("ConfigId");
            string parentGGroupName = param.Value<string>("ParentGGroupName");
            string parentGVariableName = param.Value<string>("ParentGVariableName");
            string parentDescription = param.Value<string>("ParentDescription");

            log.Debug("调用数据模块获取需要刷新的DP配置列表");
            JArray dpDeviceJArray = null;

            ServerClient.CreateRequest("/DP/GetDeviceList", configId)
            .Success((dpDeviceListObject) =>
            {
                log.Debug("数据模块成功获取需要刷新的DP配置列表");
                dpDeviceJArray = dpDeviceListObject as JArray;
            })
            .Error((ex) =>
            {
                log.Error(ex, "数据模块未能成功获取需要刷新的DP配置列表");
            })
            .Request();

            if (dpDeviceJArray != null && dpDeviceJArray.Count > 0)
            {
                JToken flushDPDeviceListJToken = new JObject();
                flushDPDeviceListJToken["ParentId"] = configId;
                flushDPDeviceListJToken["ParentGGroupName"] = parentGGroupName;
                flushDPDeviceListJToken["ParentGVariableName"] = parentGVariableName;
                flushDPDeviceListJToken["ParentDescription"] = parentDescription;

                DeviceService.FlushDeviceList(flushDPDeviceListJToken, dpDeviceJArray);
            }

            log.Debug("刷新完成");
        }
    }
}
