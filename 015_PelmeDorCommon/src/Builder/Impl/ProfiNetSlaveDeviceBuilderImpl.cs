/*
 * Assembles complete PROFINET slave device trees. GetDeviceList fetches the raw device rows for a
 * parent key and passes each one through GetDevice. GetDevice works on a deep copy of the row and
 * attaches, where present, the GSD file path resolved from FileName. It then adds the Ethernet
 * port, interface, system submodule hub, submodule list and module list, each looked up by the
 * row's Id through the injected builders. These lookups do not depend on one another, and any
 * lookup that returns nothing just leaves its key off the device.
 */
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.Builder.Impl
{
    [AppService(Name = "ProfiNetSlaveDeviceBuilder", Type = typeof(IProfiNetSlaveDeviceBuilder))]
    public class ProfiNetSlaveDeviceBuilderImpl : IProfiNetSlaveDeviceBuilder
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("ProfiNetSlaveETHPortBuilder")]
        public IProfiNetSlaveETHPortBuilder ETHBuilder;

        [AppResource("ProfiNetSlaveInterfaceBuilder")]
        public IProfiNetSlaveInterfaceBuilder InterfaceBuilder;

        [AppResource("ProfiNetSystemSubModuleHubBuilder")]
        public IProfiNetSystemSubModuleHubBuilder SystemSubModuleHubBuilder;

        [AppResource("ProfiNetSubModuleHubBuilder")]
        public IProfiNetSubModuleHubBuilder SubModuleHubBuilder;

        [AppResource("ProfiNetModuleBuilder")]
        public IProfiNetModuleBuilder ModuleBuilder;

        /// <summary>获取PROFINET从站设备列表</summary>
        /// <param name="param">数据表的外键编号，文本类型</param>
        public JArray GetDeviceList(string param)
        {
            log.Debug("获取PROFINET从站设备列表...");

            JArray deviceListJArray = null;
            log.Debug("调用数据库模块获取PROFINET从站设备列表");
            JArray deviceJArray = null;
            ServerClient.CreateRequest("/View/ProfiNet/Slave/GetDeviceList", param).Success((deviceListObject) =>
            {
                log.Debug("数据库模块成功获取PROFINET从站设备列表");
                deviceJArray = deviceListObject as JArray;
            }).Error((ex) =>
            {
                log.Error(ex, "数据库模块未能成功获取PROFINET从站设备列表");
            }).Request();
            #region 验证数据
            // Null or empty rows skip the loop, which leaves deviceListJArray null.
            if (deviceJArray == null)
                goto End;
            if (deviceJArray.Count < 1)
                goto End;
            #endregion
            deviceListJArray = new JArray();
            foreach (JToken deviceJToken in deviceJArray)
            {
                JToken deviceJToken2 = GetDevice(deviceJToken);
                if (deviceJToken2 == null)
                    continue;
                deviceListJArray.Add(deviceJToken2);
            }

            End:
            log.Debug("获取完成");

            // An empty result list is returned as null, the same as a failed request.
            return deviceListJArray != null && deviceListJArray.Count > 0 ? deviceListJArray : null;
        }

        /// <summary>获取PROFINET从站设备</summary>
        public JToken GetDevice(JToken param)
        {
            log.Debug("获取PROFINET从站设备...");

            #region 参数召回
            // All added keys go onto the copy. Id and FileName are read from the original param,
            // which holds the same values.
            JToken deviceJToken = param.DeepClone();
            #endregion
            #region 逻辑处理
            string parentId = param.Value<string>("Id");
            #region 获取设备GSD文件路径
            // Without a FileName there is nothing to resolve, so the GSD lookup is skipped and
            // control jumps straight to Next.
            string fileName = param.Value<string>("FileName");
            if (String.IsNullOrEmpty(fileName))
                goto Next;
            #region 调用硬件配置模块获取项目的GSD文件路径
            log.Debug("调用硬件配置模块获取项目的GSD文件路径");
            string filePath = null;
            // The file name is sent to a separate server path that resolves it to a file path. An
            // error, or a reply that is not a string, leaves filePath null.
            ServerClient.CreateRequest("/Hardware/Project/GSD/GetFilePathByName", fileName).Success((filePathObject) =>
            {
                log.Debug("硬件配置模块成功获取项目的GSD文件路径");
                filePath = filePathObject as string;
            }).Error((ex) =>
            {
                log.Error(ex, "硬件配置模块未能成功获取项目的GSD文件路径");
            }).Request();
            #endregion
            // A missing or empty path leaves the FilePath key off, but the rest of the device is
            // still filled in.
            if (String.IsNullOrEmpty(filePath))
                goto Next;
            deviceJToken["FilePath"] = filePath;
            #endregion
            Next:
            #region 获取以太网接口
            JToken portJToken = ETHBuilder.GetPortByParentId(parentId);
            if (portJToken != null)
                deviceJToken["ETH"] = portJToken;
            #endregion
            #region 获取接口
            JToken interfaceJToken = InterfaceBuilder.GetInterfaceByParentId(parentId);
            if (interfaceJToken != null)
                deviceJToken["Interface"] = interfaceJToken;
            #endregion
            #region 获取系统模块集线器
            JToken hubJToken = SystemSubModuleHubBuilder.GetHubByParentId(parentId);
            if (hubJToken != null)
                deviceJToken["SystemSubModuleHub"] = hubJToken;
            #endregion
            #region 获取子模块列表
            JArray subModuleJArray = SubModuleHubBuilder.GetModuleListByParentId(parentId);
            // Each list is attached only when it holds at least one entry.
            if (subModuleJArray != null && subModuleJArray.Count > 0)
                deviceJToken["SubModuleList"] = subModuleJArray;
            #endregion
            #region 获取模块列表
            JArray moduleJArray = ModuleBuilder.GetModuleList(parentId);
            if (moduleJArray != null && moduleJArray.Count > 0)
                deviceJToken["ModuleList"] = moduleJArray;
            #endregion
            #endregion
            log.Debug("获取完成");

            return deviceJToken;
        }
    }
}
