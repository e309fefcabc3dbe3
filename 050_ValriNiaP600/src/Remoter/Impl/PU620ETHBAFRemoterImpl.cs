/*
 * Assembles a full description of one network port (name, IP address, subnet mask, gateway and MAC
 * address) by calling three injected remoters in turn with the same target address string. The
 * name comes first, then the address trio from a single combined query, then the MAC. The first
 * call that returns null or Error true stops the sequence. Values fetched before a failure are
 * still copied into the result, while Error stays true unless all three calls succeed.
 */
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Net;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// 获取远程端口
    /// </summary>
    [AppService(Name = "PU620ETHBAFRemoter", Type = typeof(IPU620ETHBAFRemoter))]
    public class PU620ETHBAFRemoterImpl : IPU620ETHBAFRemoter
    {
        // auto generate 20240415 16:03 =========================================
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        ////////////////////////////////////////////////////
        // 子依赖

        // auto generate 20240415 16:03 =========================================
        [AppResource("PU620ETHBAARemoter")]
        public IPU620ETHBAARemoter ETHAService;

        // auto generate 20240415 16:03 =========================================
        [AppResource("PU620ETHBABRemoter")]
        public IPU620ETHBABRemoter ETHBService;

        // auto generate 20240415 16:03 =========================================
        [AppResource("PU620ETHBAHRemoter")]
        public IPU620ETHBAHRemoter ETHHService;



        /// <summary>
        /// 获取ETH
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetETH(string param)
        {
            log.Debug("获取网络端口...");
            bool getError = true;
            // must string
            string name = null;
            // must string
            string iPAddress = null;
            // must string
            string subNetMask = null;
            // must string
            string gateway = null;
            // must string
            string macAddress = null;

            ////////////////////////////////////////////////
            // 获取名称
            ////////////////////////////////////////////////
            JToken getETHName = ETHHService.GetName(param);

            // A null reply and Error true are handled alike. param is passed to each remoter as
            // given, so each called remoter does its own address checking.
            if (getETHName == null)
            {
                goto L;
            }
            bool getETHNameError = getETHName.Value<bool>("Error");
            if (getETHNameError == true)
            {
                goto L;
            }
            name = getETHName.Value<string>("Name");

            ////////////////////////////////////////////////
            // 获取端口
            ////////////////////////////////////////////////
            JToken getETH = ETHBService.GetETH(param);
            // ETHBService returns all three address values in one reply, so a failure here leaves
            // IPAddress, SubNetMask and Gateway all null while Name may already be set.
            if (getETH == null)
            {
                goto L;
            }
            bool getETHBError = getETH.Value<bool>("Error");
            if (getETHBError == true)
            {
                goto L;
            }
            iPAddress = getETH.Value<string>("IPAddress");
            subNetMask = getETH.Value<string>("SubNetMask");
            gateway = getETH.Value<string>("Gateway");

            ////////////////////////////////////////////////
            // 获取MAC地址
            ////////////////////////////////////////////////
            JToken getMACAddress = ETHAService.GetMACAddress(param);
            // Runs last. If it fails, the result still carries Name and the three address strings
            // from the earlier calls, but Error stays true.
            if (getMACAddress == null)
            {
                goto L;
            }
            bool getMACAddressError = getMACAddress.Value<bool>("Error");
            if (getMACAddressError == true)
            {
                goto L;
            }
            macAddress = getMACAddress.Value<string>("MACAddress");

            //////////////////////////////////////////////
            //////////////////////////////////////////////
            getError = false;
        // Reached either by falling through after all three lookups succeed, with Error false, or
        // by a jump from any failed step.
        L:
            JToken param1 = new JObject();
            // All six keys are always present; a field not yet fetched when a step failed is null.
            param1["Error"] = getError;
            param1["Name"] = name;
            param1["IPAddress"] = iPAddress;
            param1["SubNetMask"] = subNetMask;
            param1["Gateway"] = gateway;
            param1["MACAddress"] = macAddress;

            log.Debug("获取完成");
            return param1;
        }
    }
}
