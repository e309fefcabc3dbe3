/*
 * Assembles the full remote controller object from a request token and the catalog entry for its
 * DeviceType. GetCPU looks the model up through the CPU catalog route and copies identity fields
 * from the request and fixed capabilities from the catalog. It then merges the Ethernet, serial
 * and slave-device lists through the injected adapters. Each list follows one rule: a non-empty
 * request list is merged with the catalog list; otherwise the catalog list is used.
 */
using System;
using System.Net.NetworkInformation;
using Mimevan.Tools;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.P700.Remoter.CPU;

namespace PelmeDor.P700.Remoter.Impl
{
    [AppService(Names = new string[] { "RemoteCPUAdapter" }, Types = new Type[] { typeof(ICPUAdapter) })]
    public class CPUAdapterImpl:ICPUAdapter
    {
        // Client for the CPU catalog lookup, set through AppResource.
        [AppResource]

        public IEventServerClient ServerClient;
        // These names resolve to ETHPortAdapterImpl and COMPortAdapterImpl, which register them.
        [AppResource("RemoteETHPortAdapter")]
        public IETHPortAdapter ETHAdapter;
        [AppResource("RemoteCOMPortAdapter")]
        public ICOMPortAdapter COMAdapter;
        // Resolves to SlaveDeviceAdapterImpl, which dispatches each slave entry by its type.
        [AppResource("RemoteSlaveDeviceAdapter")]
        public ISlaveDeviceAdapter SlaveDeviceAdapter;
        /// <summary>
        /// 获取远程控制器转换为完整数据对象
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetCPU(JToken param)
        {
            // The catalog key here is DeviceType, unlike the slave adapters, which use
            // DeviceTypeName.
            var name = param.Value<string>("DeviceType");
            JToken hardwareDeviceJToken = null;
            // The Success callback accepts any JToken, not only a JObject; a missing answer makes
            // the check below throw.
            ServerClient.CreateRequest("/Hardware/CPU/GetCPUByName", name)
                .Success((object hardwareDeviceObject) =>
                 {
                     hardwareDeviceJToken = hardwareDeviceObject as JToken;
                 })
                .Error((Exception ex) =>
                 {
                     throw new Exception("无法获取名称为" + name + "的控制器设备", ex);
                 }).Request();
            if(hardwareDeviceJToken == null)
            {
                throw new NullReferenceException("无法获取名称为" + name + "的控制器设备");
            }
            JToken resultJToken = new JObject();
            resultJToken["DeviceType"] = name;
            // Name and Redundance come from the request as given.
            resultJToken["Name"] = param["Name"];
            resultJToken["Redundance"] = param["Redundance"];
            // OPC UA port and enable flag and the MBS always come from the catalog, never from the request.
            resultJToken["OPCUAPort"] = hardwareDeviceJToken["OPCUAPort"];
            resultJToken["OPCUAEnable"] = hardwareDeviceJToken["OPCUAEnable"];
            resultJToken["MBS"] = hardwareDeviceJToken["MBS"];
            var remoteETHJArray = param["ETHList"] as JArray;
            var hardwareETHJArray = hardwareDeviceJToken["ETHList"] as JArray;
            // ETHPortAdapterImpl keeps one entry per catalog port and takes only the IP address
            // and enable flag from the request. If it returns null, the key stays unset.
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
            // Serial ports follow the same rule through COMPortAdapterImpl, which takes line
            // settings from the request and port identity from the catalog.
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
            var remoteSlaveJArray = param["SlaveList"] as JArray;
            var hardwareSlaveJArray = hardwareDeviceJToken["SlaveList"] as JArray;
            // The request list drives the slave devices. SlaveDeviceAdapterImpl keeps only entries
            // of type "2" or "3", so a request list of unsupported types leaves SlaveList unset.
            // Example: types "3" and "9" produce a one-entry SlaveList.
            if (remoteSlaveJArray != null && remoteSlaveJArray.Count > 0)
            {
                var curSlaveJArray = this.SlaveDeviceAdapter.GetDeviceList(remoteSlaveJArray, hardwareSlaveJArray);
                if(curSlaveJArray != null && curSlaveJArray.Count > 0)
                {
                    resultJToken["SlaveList"] = curSlaveJArray;
                }
                
            } else
            {
                resultJToken["SlaveList"] = hardwareSlaveJArray;
            }
            return resultJToken;
        }
    }
}
