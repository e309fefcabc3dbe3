/*
 * Reads a device's serial number with one SNMPv2c Get for a single OID and returns a JSON object
 * holding an Error flag and a SerialNumber string. GetSerialNumber checks the address, the
 * request, the reply shape and the reply OID, then decodes the value as UTF-8 text. A failed check
 * jumps to the Result label, which packs whatever err and serialNumber hold at that point. Apart
 * from the static logger, nothing persists between calls.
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
    /// 远程获取CI610序列号接口实现
    /// </summary>
    [Obsolete]
    public class CI610SerialNumberARemoterImpl : ICI610SerialNumberARemoter
    {
        /// <summary>
        /// A logger shared by all instances. The result object gives no failure reason, so the log
        /// records which step failed.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取序列号
        /// </summary>
        /// <param name="param">远程设备的IP地址</param>
        /// <returns>获取结果对象 
        /// Error: true：获取序列号失败，false：获取序列号成功
        /// SerialNumber：序列号</returns>
        public JToken GetSerialNumber(string param)
        {
            log.Debug("获取序列号...");

            // Defaults returned by any early exit: Error true and a null SerialNumber.
            bool err = true;
            string serialNumber = null;
            // A null or empty address never reaches the network, and the call returns Error true
            // with SerialNumber null.
            if (!string.IsNullOrEmpty(param))
            {
                //远程设备的IP地址
                IPAddress address = null;
                try
                {
                    // Accepts only IPv4 or IPv6 literals. A host name or malformed text throws and
                    // is logged.
                    address = IPAddress.Parse(param);
                }
                catch (Exception e)
                {
                    log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", param);
                    goto Result;
                }

                //序列号（读）
                string oid = "1.3.6.1.4.1.99619.3.1.6";
                var oidObj = new ObjectIdentifier(oid);

                //发送SNMP请求
                IList<Variable> resps = new List<Variable>();
                try
                {
                    // A single blocking v2c Get to UDP port 161 that waits at most 3000 ms. A
                    // timeout or a failed exchange arrives as an exception.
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
                    log.Error(e, "序列号获取失败");
                    goto Result;
                }
                if (resps == null)
                {
                    log.Error("序列号获取失败1");
                    goto Result;
                }
                if (resps.Count < 1)
                {
                    log.Error("序列号获取失败2");
                    goto Result;
                }

                // One variable was requested, so only the first entry is inspected. The checks
                // above keep this index in range.
                var resp = resps[0];
                if (resp == null)
                {
                    log.Error("序列号获取失败3");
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

                // An exact string match of the dotted OIDs. Any other OID in the reply is treated
                // as a failure with Error true.
                if (respOIDStr != oid)
                {
                    log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", oid, respOIDStr);
                    goto Result;
                }
                // Error is cleared before the value is checked. Because of this, a non-string
                // value or empty text still returns Error false, but SerialNumber stays null.
                err = false;
                var respData = resp.Data;
                if (respData == null)
                {
                    log.Error("无法获取响应数据");
                    goto Result;
                }

                // GetRaw gives the string's content bytes. The as-cast is null for any value that
                // is not an OctetString, such as an integer or a noSuchObject marker, and that
                // ends the call here.
                var respDataBytes = (respData as OctetString)?.GetRaw();
                if (respDataBytes == null)
                {
                    log.Error("无法获取响应数据字节数组");
                    goto Result;
                }
                var len = respDataBytes.Length;

                // Logs the bytes as decimal numbers, for example "ResponseDataByteArray: [65, 66,
                // 49]", or "[]" when the value is empty.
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
                OctetString respDataBytesStr = null;
                try
                {
                    // Wraps the raw bytes again so the next step can decode them with an explicit
                    // encoding.
                    respDataBytesStr = new OctetString(respDataBytes);
                }
                catch (Exception e)
                {
                    log.Error(e, "无法将响应字节数组转化为字符串");
                }
                // Decodes as UTF-8, so the bytes 65, 66, 49 give "AB1". An empty value decodes to
                // an empty string and is treated as no serial number.
                var respDataStr = respDataBytesStr.ToString(Encoding.UTF8);
                if (string.IsNullOrEmpty(respDataStr))
                {
                    log.Error("无法获取序列号字符串");
                    goto Result;
                }

                serialNumber = respDataStr;
            }

        // Both keys are always present. SerialNumber is non-null only after a successful decode.
        Result:
            var res = new JObject();
            res["Error"] = err;
            res["SerialNumber"] = serialNumber;

            log.Debug("获取完成");
            return res;
        }
    }
}
