/*
 * Builds the full configuration object for a CI710 slave device from a request token and the
 * catalog entry for its device type. GetDevice fetches the catalog entry over the event server and
 * copies naming fields from the request. Four timing and addressing settings come from the
 * request, falling back to the catalog. It then merges the Ethernet, serial and module lists
 * through the three injected adapters. SlaveDeviceAdapterImpl calls it for entries of type "3".
 */
using System;
using System.Net.NetworkInformation;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Remoter.Slave.CI710;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(Names = new string[] { "RemoteCI710SlaveDeviceAdapter" }, Types = new Type[] { typeof(ICI710SlaveDeviceAdapter) })]
    public class CI710SlaveDeviceAdapterImpl:ICI710SlaveDeviceAdapter
    {
        // Set through AppResource; GetDevice needs it for the catalog lookup.
        [AppResource]
        public IEventServerClient ServerClient;
        // The Ethernet and serial adapters are resolved by CI710-specific names, not by the
        // CPU-level port adapter names.
        [AppResource("RemoteSlaveCI710ETHAdapter")]
        public IETHAdapter ETHAdapter;
        [AppResource("RemoteSlaveCI710COMAdapter")]
        public ICOMAdapter COMAdapter;
        // Used only for the ModuleList merge.
        [AppResource("RemoteChannelGroupAdapter")]
        public IChannelGroupAdapter ModuleAdapter;
        public JToken GetDevice(JToken param)
        {
            var deviceTypeName = param.Value<string>("DeviceTypeName");
            JToken hardwareDeviceJToken = null;
            // The catalog is queried by DeviceTypeName. The Success callback keeps the answer only
            // when it is a JObject; any other type leaves the variable null.
            ServerClient.CreateRequest("/Hardware/Slave/GetDeviceByName", deviceTypeName)
                .Success((object hardwareDeviceObject) =>
                {
                    hardwareDeviceJToken = hardwareDeviceObject as JObject;
                })
                .Error((Exception ex) =>
                {
                    throw new Exception("无法获取名称为" + deviceTypeName + "的从站设备", ex);
                }).Request();
            // The variable is null here when the lookup gave no JObject, so the method throws
            // rather than build a device without catalog defaults.
            if(hardwareDeviceJToken == null)
            {
                throw new NullReferenceException("无法获取名称为" + deviceTypeName + "的从站设备");
            }
            JToken resultJToken = new JObject();
            resultJToken["Name"] = param.Value<string>("Name");
            resultJToken["DeviceType"] = hardwareDeviceJToken["DeviceType"];
            resultJToken["DeviceTypeName"] = deviceTypeName;
            // Protocol comes from the request here, while the CM710 and CM720 adapters take it
            // from the catalog.
            resultJToken["Protocol"] = param["Protocol"];
            resultJToken["PositionName"] = param["PositionName"];
            var delayTime = param.Value<string>("DelayTime");
            // A missing or empty request value falls back to the catalog. Example: request
            // ScanRate "" with catalog ScanRate "20" stores "20", while request "50" stores "50".
            // Values are read as strings, so numeric JSON values are stored as their text.
            if(delayTime == null || delayTime.Length < 1)
            {
                delayTime = hardwareDeviceJToken.Value<string>("DelayTime");
            }
            var scanRate = param.Value<string>("ScanRate");
            if(scanRate == null || scanRate.Length < 1)
            {
                scanRate = hardwareDeviceJToken.Value<string>("ScanRate");
            }
            var tcpTimeout = param.Value<string>("TCPTimeout");
            if(tcpTimeout == null || tcpTimeout.Length < 1)
            {
                tcpTimeout = hardwareDeviceJToken.Value<string>("TCPTimeout");
            }
            var addrType = param.Value<string>("AddrType");
            if(addrType == null || addrType.Length < 1)
            {
                addrType = hardwareDeviceJToken.Value<string>("AddrType");
            }
            resultJToken["DelayTime"] = delayTime;
            resultJToken["ScanRate"] = scanRate;
            resultJToken["TCPTimeout"] = tcpTimeout;
            resultJToken["AddrType"] = addrType;
            // OrderNumber and Count are copied from the request as they are; Count may be replaced
            // below by the module count.
            resultJToken["OrderNumber"] = param["OrderNumber"];
            resultJToken["Count"] = param["Count"];
            var remoteETHJArray = param["ETHList"] as JArray;
            var hardwareETHJArray = hardwareDeviceJToken["ETHList"] as JArray;
            // A non-empty request list is merged with the catalog list, and if the merge gives
            // null or nothing, ETHList is left unset instead of falling back to the catalog. An
            // absent or empty request list takes the catalog list directly.
            if (remoteETHJArray != null && remoteETHJArray.Count > 0)
            {
                var curETHJArray = this.ETHAdapter.GetETHList(remoteETHJArray, hardwareETHJArray);
                if(curETHJArray != null && curETHJArray.Count > 0)
                {
                    resultJToken["ETHList"] = curETHJArray;
                }
                
            } else
            {
                resultJToken["ETHList"] = hardwareETHJArray;
            }
            var remoteCOMJArray = param["COMList"] as JArray;
            var hardwareCOMJArray = hardwareDeviceJToken["COMList"] as JArray;
            // The same rule applies to COMList, using the CI710 serial adapter.
            if (remoteCOMJArray != null && remoteCOMJArray.Count > 0)
            {
                var curCOMJArray = this.COMAdapter.GetCOMList(remoteCOMJArray, hardwareCOMJArray);
                if(curCOMJArray != null && curCOMJArray.Count > 0)
                {
                    resultJToken["COMList"] = curCOMJArray;
                }
            } else
            {
                resultJToken["COMList"] = hardwareCOMJArray;
            }
            var remoteModuleJArray = param["ModuleList"] as JArray;
            // Modules have no catalog fallback: without a non-empty request ModuleList, the output
            // carries no ModuleList key.
            if (remoteModuleJArray != null && remoteModuleJArray.Count > 0)
            {
                var curModuleJArray = this.ModuleAdapter.GetModuleList(remoteModuleJArray);
                if(curModuleJArray != null && curModuleJArray.Count > 0)
                {
                    // Count is overwritten to match the merged modules. Example: request Count 4
                    // with three merged modules stores 3.
                    resultJToken["Count"] = curModuleJArray.Count;
                    resultJToken["ModuleList"] = curModuleJArray;
                }
            }
            return resultJToken;
        }
    }
}
