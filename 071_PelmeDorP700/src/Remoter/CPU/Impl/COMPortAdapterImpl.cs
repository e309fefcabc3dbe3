/*
 * Builds the effective serial-port list for a remote controller by pairing catalog (hardware) port
 * entries with request (remote) entries by their position. GetCOMList walks the hardware array and
 * hands each matched pair to GetCOM. Hardware entries with no remote counterpart pass through
 * unchanged. GetCOM assembles a new object whose identity fields come from the hardware entry and
 * whose line settings come from the remote entry. The attribute registers the class under the name
 * that CPUAdapterImpl requests for its serial adapter.
 */
using System;
using System.Net.NetworkInformation;
using System.Linq.Expressions;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;


namespace PelmeDor.P700.Remoter.CPU.Impl
{
    [AppService(Names = new string[] { "RemoteCOMPortAdapter" }, Types = new Type[] { typeof(ICOMPortAdapter) })]
    public class COMPortAdapterImpl: ICOMPortAdapter
    {
        /// <summary>
        /// 获取远程串口列表
        /// </summary>
        /// <param name="remoteCOMJArray"></param>
        /// <param name="hardwareCOMJArray"></param>
        /// <returns></returns>
        public JArray GetCOMList(JArray remoteCOMJArray, JArray hardwareCOMJArray)
        {
            JArray resultJArray = new JArray();
            // The loop runs over the hardware count, so the result has one entry per hardware port
            // and remote entries past that count are ignored. Example: 3 hardware and 2 remote
            // entries give merged entries at 0 and 1 and the untouched hardware entry at 2.
            for (int i = 0, count = hardwareCOMJArray.Count; i < count; i++)
            {
                JToken hardwareCOMJToken = hardwareCOMJArray[i];
                JToken remoteCOMJToken = null;
                if(remoteCOMJArray.Count > i) {
                    remoteCOMJToken = remoteCOMJArray[i];
                    JToken curCOMJToken = this.GetCOM(remoteCOMJToken, hardwareCOMJToken);
                    if (curCOMJToken != null)
                    {
                        resultJArray.Add(curCOMJToken);
                    }
                } else {
                    // There are no remote settings at this index, so the catalog entry is used as
                    // it stands.
                    resultJArray.Add(hardwareCOMJToken);
                }
                
            }
            // An empty hardware array yields null rather than an empty array. Callers then leave
            // their COMList key unset.
            if(resultJArray.Count > 0) {
                return resultJArray;
            } else {
                return null;
            }
        }

        /// <summary>
        /// 获取远程串口
        /// </summary>
        /// <param name="remoteCOMJToken"></param>
        /// <param name="hardwareCOMJToken"></param>
        /// <returns></returns>
        public JToken GetCOM(JToken remoteCOMJToken, JToken hardwareCOMJToken)
        {
            // PortType, PortTypeName, Path and OrderNumber are taken from the hardware entry, so a
            // request cannot rename or reorder ports. Baud rate, data, parity and stop bits,
            // timeout and enable come from the remote entry.
            JToken curCOMJToken = new JObject();
            curCOMJToken["PortType"] = hardwareCOMJToken["PortType"];
            curCOMJToken["PortTypeName"] = hardwareCOMJToken["PortTypeName"];
            curCOMJToken["Path"] = hardwareCOMJToken["Path"];
            curCOMJToken["BaudRate"] = remoteCOMJToken["BaudRate"];
            curCOMJToken["DataBit"] = remoteCOMJToken["DataBit"];
            curCOMJToken["CheckBit"] = remoteCOMJToken["CheckBit"];
            curCOMJToken["StopBit"] = remoteCOMJToken["StopBit"];
            curCOMJToken["Timeout"] = remoteCOMJToken["Timeout"];
            curCOMJToken["Enable"] = remoteCOMJToken["Enable"];
            curCOMJToken["OrderNumber"] = hardwareCOMJToken["OrderNumber"];
            return curCOMJToken;
        }
    }
}
