/*
 * Produces the effective Ethernet-port list for a remote controller by pairing catalog entries
 * with request entries by index, in the same way as the serial-port adapter. GetETHList iterates
 * the hardware array and delegates each matched pair to GetETH. GetETH keeps the port's name, path
 * and order number from the catalog and takes only the IP address and enable flag from the
 * request.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Linq.Expressions;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;


namespace PelmeDor.P700.Remoter.CPU.Impl
{
    [AppService(Names = new string[] { "RemoteETHPortAdapter" }, Types = new Type[] { typeof(IETHPortAdapter) })]
    public class ETHPortAdapterImpl:IETHPortAdapter
    {
        /// <summary>
        /// 获取远程网口列表
        /// </summary>
        /// <param name="remoteETHJArray"></param>
        /// <param name="hardwareETHJArray"></param>
        /// <returns></returns>
        public JArray GetETHList(JArray remoteETHJArray, JArray hardwareETHJArray)
        {
            JArray resultJArray = new JArray();
            // The hardware count drives the loop: extra remote entries are dropped, and hardware
            // entries beyond the remote count are copied unchanged. Example: 2 hardware and 4
            // remote entries give 2 merged entries.
            for (int i = 0,count = hardwareETHJArray.Count; i < count; i++)
            {
                JToken hardwareETHJToken = hardwareETHJArray[i]; 
                JToken remoteETHJToken = null;
                if(remoteETHJArray.Count > i)
                {
                    remoteETHJToken = remoteETHJArray[i]; 
                    JToken curETHJToken = this.GetETH(remoteETHJToken, hardwareETHJToken);
                    if (curETHJToken != null)
                    {
                        resultJArray.Add(curETHJToken);
                    }
                } else
                {
                    resultJArray.Add(hardwareETHJToken);
                }
            }
            // Returns null when the hardware array is empty.
            if(resultJArray.Count > 0)
            {
                return resultJArray;
            } else
            {
                return null;
            }
        }
        /// <summary>
        /// 获取远程网口
        /// </summary>
        /// <param name="remoteETHJToken"></param>
        /// <param name="hardwareETHJToken"></param>
        /// <returns></returns>
        public JToken GetETH(JToken remoteETHJToken, JToken hardwareETHJToken)
        {
            // Only IPAddress and Enable can be set from the request; the other three fields are
            // forced from the catalog.
            JToken curETHJToken = new JObject();
            curETHJToken["Name"] = hardwareETHJToken["Name"];
            curETHJToken["Path"] = hardwareETHJToken["Path"];
            curETHJToken["IPAddress"] = remoteETHJToken["IPAddress"];
            curETHJToken["Enable"] = remoteETHJToken["Enable"];
            curETHJToken["OrderNumber"] = hardwareETHJToken["OrderNumber"];
            return curETHJToken;
        }
    }
}
