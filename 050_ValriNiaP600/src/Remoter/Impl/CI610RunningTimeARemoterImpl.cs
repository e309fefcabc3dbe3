/*
 * Reads a device's running time with one SNMPv2c Get for a single OID and returns a JSON object
 * holding an Error flag and a RunningTime value. GetRunningTime runs a chain of checks: the
 * address parse, the request, the shape of the reply, the OID match and the value type. Each
 * failed check jumps to the Result label, which builds the object from whatever err and
 * runningTime hold at that moment. Only the static logger lives outside a call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// 远程获取CI610已运行时间接口实现
    /// </summary>
    [Obsolete]
    public class CI610RunningTimeARemoterImpl : ICI610RunningTimeARemoter
    {
        /// <summary>
        /// One logger shared by every instance. The returned object carries only the Error flag, so
        /// the log is the only record of which step failed.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取已运行时间
        /// </summary>
        /// <param name="param">远程设备的IP地址</param>
        /// <returns>获取结果对象 
        /// Error: true：获取已运行时间失败，false：获取已运行时间成功
        /// RunningTime：已运行时间</returns>
        public JToken GetRunningTime(string param)
        {
            log.Debug("获取已运行时间...");

            // Starts as failure, so every jump to Result before the OID check passes reports Error
            // true, with runningTime still at its default of 0.
            bool err = true;
            long runningTime = 0;
            // A null or empty address skips the request entirely and returns Error true with
            // RunningTime 0.
            if (!string.IsNullOrEmpty(param))
            {
                //远程设备的IP地址
                IPAddress address = null;
                try
                {
                    // IPAddress.Parse throws on text that is not an IPv4 or IPv6 literal, such as
                    // a host name. That case is logged and answered with Error true.
                    address = IPAddress.Parse(param);
                }
                catch (Exception e)
                {
                    log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", param);
                    goto Result;
                }

                //已运行时间（读）
                string oid = "1.3.6.1.4.1.99619.3.1.7";
                var oidObj = new ObjectIdentifier(oid);

                //发送SNMP请求
                IList<Variable> resps = new List<Variable>();
                try
                {
                    // Sends one v2c Get to the standard SNMP agent port 161 with a 3000 ms timeout
                    // and blocks until it ends. A timeout or a failed exchange surfaces as an
                    // exception, which is caught below.
                    resps = Messenger.Get(VersionCode.V2,
                    new IPEndPoint(address, 161),
                    new OctetString(SNMPSettings.Community), new List<Variable>
                    {
                        new Variable(oidObj),
                    },
                    3000);
                }
                catch (Exception e)
                {
                    log.Error(e, "已运行时间获取失败");
                    goto Result;
                }
                // These null and count checks guard resps[0]. Only one variable is requested, so
                // only the first entry is read.
                if (resps == null)
                {
                    log.Error("已运行时间获取失败1");
                    goto Result;
                }
                if (resps.Count < 1)
                {
                    log.Error("已运行时间获取失败2");
                    goto Result;
                }

                var resp = resps[0];
                if (resp == null)
                {
                    log.Error("已运行时间获取失败3");
                    goto Result;
                }

                var respOID = resp.Id;
                if (respOID == null)
                {
                    log.Error("无法获取响应的请求方法");
                    goto Result;
                }

                var respOIDStr = respOID.ToString();
                if (string.IsNullOrEmpty(respOIDStr))
                {
                    log.Error("无法获取响应方法的字符串");
                    goto Result;
                }

                // Compares the dotted strings, so a reply is accepted only for exactly the OID
                // that was asked for. A reply naming any other OID ends with Error true.
                if (respOIDStr != oid)
                {
                    log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", oid, respOIDStr);
                    goto Result;
                }
                // Error is cleared here, before the value itself is examined. From this point
                // every exit, such as missing data or an unreadable type, returns Error false with
                // RunningTime still 0.
                err = false;
                var respData = resp.Data;
                if (respData == null)
                {
                    log.Error("无法获取响应数据");
                    goto Result;
                }

                // ToBytes gives the encoded form of the value. It is only written to the debug log
                // below and plays no part in the result.
                var respDataBytes = respData.ToBytes();
                if (respDataBytes == null)
                {
                    log.Error("无法获取响应数据字节数组");
                    goto Result;
                }
                var len = respDataBytes.Length;

                // Builds a line such as "ResponseDataByteArray: [1, 2, 3]". An empty array yields
                // "ResponseDataByteArray: []".
                var respDataBytesSB = new StringBuilder("ResponseDataByteArray: [");
                if (len > 0)
                {
                    for (var i = 0; i < len; i++)
                    {
                        if (i > 0)
                        {
                            respDataBytesSB.Append(", ");
                        }
                        respDataBytesSB.Append(respDataBytes[i].ToString());
                    }
                }
                respDataBytesSB.Append("]");
                log.Debug(respDataBytesSB.ToString());

                // TypeCode picks the branch. The as-casts inside each branch only catch an object
                // whose class disagrees with its type code.
                if (respData.TypeCode == SnmpType.TimeTicks)
                {
                    var timeTicks = (respData as TimeTicks);
                    if (timeTicks == null)
                    {
                        log.Error("无法已运行时间计数");
                        goto Result;
                    }
                    // TimeTicks count hundredths of a second. For example, a reading of 360000 is
                    // one hour, which is stored as 36,000,000,000 .NET ticks of 100 ns each.
                    runningTime = timeTicks.ToTimeSpan().Ticks;
                }
                else if (respData.TypeCode == SnmpType.Counter32)
                {
                    var countrt32 = (respData as Counter32);
                    if (countrt32 == null)
                    {
                        log.Error("无法获取32计数器对象");
                        goto Result;
                    }
                    // The unsigned Counter32 value is wrapped in TimeTicks, so it is also read as
                    // hundredths of a second. For example, 250 becomes 2.5 s, which is 25,000,000
                    // ticks.
                    var ticksValue = countrt32.ToUInt32();
                    var ticks = new TimeTicks(ticksValue);
                    runningTime = ticks.ToTimeSpan().Ticks;
                }
                else
                {
                    // For any other type, an Integer32 value is taken as a raw Int64, without
                    // unit conversion.
                    var integer32 = respData as Integer32;
                    // The as-cast is null for any other class, such as an OctetString or a v2c
                    // noSuchObject marker. Those replies end with Error false and RunningTime 0.
                    if (integer32 == null)
                    {
                        log.Error("无法解析已运行时间");
                        goto Result;
                    }
                    // The int widens to long unchanged, so a negative device value comes back as a
                    // negative RunningTime.
                    runningTime = integer32.ToInt32();
                }
            }

        // Every path meets here, and the result always has both keys. RunningTime is in .NET ticks
        // for the TimeTicks and Counter32 cases, and is the raw number for Integer32.
        Result:
            var res = new JObject();
            res["Error"] = err;
            res["RunningTime"] = runningTime;

            log.Debug("获取完成");
            return res;
        }
    }
}
