/*
 * Builds the configuration object for a CM710 slave device by combining the request token with the
 * catalog entry named by DeviceTypeName. It follows the CI710 adapter's steps: catalog lookup,
 * field copy, fallback of four settings to catalog values, then Ethernet and serial list merges
 * through CM710-specific adapters. Unlike CI710, Protocol and OrderNumber come from the catalog
 * and there is no module list.
 */
using System;
using System.Net.NetworkInformation;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Remoter.Slave.CM710;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(Names = new string[] { "RemoteCM710SlaveDeviceAdapter" }, Types = new Type[] { typeof(ICM710SlaveDeviceAdapter) })]
    public class CM710SlaveDeviceAdapterImpl:ICM710SlaveDeviceAdapter
    {
        [AppResource]
        public IEventServerClient ServerClient;
        // Resolved by CM710-specific service names.
        [AppResource("RemoteSlaveCM710ETHAdapter")]
        public IETHAdapter ETHAdapter;
        [AppResource("RemoteSlaveCM710COMAdapter")]
        public ICOMAdapter COMAdapter;
        public JToken GetDevice(JToken param)
        {
            var deviceTypeName = param.Value<string>("DeviceTypeName");
            JToken hardwareDeviceJToken = null;
            // The Error callback wraps the cause in an Exception naming the device type. A missing
            // or non-JObject answer ends at the NullReferenceException below.
            ServerClient.CreateRequest("/Hardware/Slave/GetDeviceByName", deviceTypeName)
                .Success((object hardwareDeviceObject) =>
                {
                    hardwareDeviceJToken = hardwareDeviceObject as JObject;
                })
                .Error((Exception ex) =>
                {
                    throw new Exception("无法获取名称为" + deviceTypeName + "的从站设备", ex);
                }).Request();
            if(hardwareDeviceJToken == null)
            {
                throw new NullReferenceException("无法获取名称为" + deviceTypeName + "的从站设备");
            }
            JToken resultJToken = new JObject();
            resultJToken["Name"] = param.Value<string>("Name");
            resultJToken["DeviceType"] = hardwareDeviceJToken["DeviceType"];
            resultJToken["DeviceTypeName"] = deviceTypeName;
            // Protocol is fixed by the catalog, so a Protocol in the request is ignored.
            resultJToken["Protocol"] = hardwareDeviceJToken["Protocol"];
            resultJToken["PositionName"] = param["PositionName"];
            // Missing or empty request values fall back to catalog values, all kept as strings.
            var delayTime = param.Value<string>("DelayTime");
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
            // OrderNumber also comes from the catalog, while Count still comes from the request
            // unchanged.
            resultJToken["OrderNumber"] = hardwareDeviceJToken["OrderNumber"];
            resultJToken["Count"] = param["Count"];
            var remoteETHJArray = param["ETHList"] as JArray;
            var hardwareETHJArray = hardwareDeviceJToken["ETHList"] as JArray;
            // If the merge yields nothing, ETHList stays unset; without request entries, the
            // catalog list is used.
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
            // The same rule applies to COMList, through the CM710 serial adapter.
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
            // The result never has a ModuleList key.
            return resultJToken;
        }
    }
}
