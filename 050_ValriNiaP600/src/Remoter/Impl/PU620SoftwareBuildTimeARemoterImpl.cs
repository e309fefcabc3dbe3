/*
 * Fetches one value over SNMP, treated as the software build time, from a device given as an IP
 * address string. GetSoftwareBuildTime sends a single v2c GET for one OID on port 161, checks that
 * the reply carries the same OID, and decodes its octet-string bytes as UTF-8 text. The result is
 * always a new JObject with "Error" and "SoftwareBuildTime", and the latter stays null whenever
 * any step fails.
 */
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Marked Obsolete, so code that references this class gets a compiler warning.
    /// </summary>
    [Obsolete]
    public class PU620SoftwareBuildTimeARemoterImpl : IPU620SoftwareBuildTimeARemoter
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();


        /// <summary>
        /// "Error" is true for an empty param, an unparsable address, a GET that throws, a null or
        /// empty response, or a response OID that differs from the request. Once the OIDs match, it
        /// is false even if the data later proves unusable; in that case SoftwareBuildTime is null.
        /// </summary>
        public JToken GetSoftwareBuildTime(string param)
        {
            log.Debug("获取软件构建时间...");

            var errorFlag = true;
            string retSoftwareBuildTime = null;

            do
            {
                if (string.IsNullOrEmpty(param))
                {
                    break;
                }

                IPAddress ipAddress = null;
                try
                {
                    ipAddress = IPAddress.Parse(param);
                }
                catch (Exception exception)
                {
                    log.Error(exception, "远程设备的IP地址不合法: IPAddress: {0}", param);
                    break;
                }

                string requestMethodString = "1.3.6.1.4.1.99619.2.1.5";
                var requestMethod = new ObjectIdentifier(requestMethodString);

                IList<Variable> responseData = null;
                // Sends a single GET with a 3 s timeout to the standard SNMP port 161; the request
                // variable carries only the OID and no data.
                try
                {
                    //GET请求
                    responseData = Messenger.Get(VersionCode.V2,
                        new IPEndPoint(ipAddress, 161),
                        new OctetString(SNMPSettings.Community),
                        new List<Variable> { new Variable(requestMethod, null) },
                        3 * 1000);
                }
                catch (Exception exception)
                {
                    log.Error(exception, "软件构建时间获取失败");
                    break;
                }

                if (responseData == null)
                {
                    log.Error("软件构建时间获取失败1");
                    break;
                }

                if (responseData.Count < 1)
                {
                    log.Error("软件构建时间获取失败2");
                    break;
                }

                var variable = responseData[0];

                if (variable == null)
                {
                    log.Error("软件构建时间获取失败3");
                    break;
                }

                var responseMethod = variable.Id;
                if (responseMethod == null)
                {
                    log.Error("无法获取响应的请求方法");
                    break;
                }

                var responseMethodString = responseMethod.ToString();
                if (string.IsNullOrEmpty(responseMethodString))
                {
                    log.Error("无法获取响应方法的字符串");
                    break;
                }

                // OIDs are compared as dotted strings, so the reply must name exactly the
                // requested OID.
                if (responseMethodString != requestMethodString)
                {
                    log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}",
                        requestMethodString,
                        responseMethodString);
                    break;
                }

                errorFlag = false;

                var responseObj = variable.Data;
                if (responseObj == null)
                {
                    log.Error("无法获取响应数据");
                    break;
                }

                // For an octet string the raw content bytes are taken, which are then wrapped again
                // as an octet string before being read as UTF-8 text.
                var responseBytes = (responseObj as OctetString)?.GetRaw();
                // A reply whose data is not an OctetString gives null here and ends the lookup
                // with SoftwareBuildTime null.
                if (responseBytes == null)
                {
                    log.Error("无法获取响应数据字节数组");
                    break;
                }

                // Debug-logs the raw bytes in decimal, e.g. bytes 50 and 48 give "[50, 48]"; an
                // empty array logs "[]".
                var responseBytesLength = responseBytes.Length;
                var strBuilder = new StringBuilder("ResponseDataByteArray: [");
                if (responseBytesLength > 0)
                {
                    for (var i = 0; i < responseBytesLength; i += 1)
                    {
                        if (i > 0)
                        {
                            strBuilder.Append(", ");
                        }

                        strBuilder.Append(responseBytes[i].ToString());
                    }
                }

                strBuilder.Append("]");

                log.Debug(strBuilder.ToString());

                OctetString responseString = null;
                try
                {
                    responseString = new OctetString(responseBytes);
                }
                catch (Exception exception)
                {
                    log.Error(exception, "无法将响应字节数组转化为字符串");
                }

                var responseDataString = responseString.ToString(Encoding.UTF8);
                // An empty decoded string counts as a failure: SoftwareBuildTime stays null while
                // Error stays false.
                if (string.IsNullOrEmpty(responseDataString))
                {
                    log.Error("无法获取软件构建时间字符串");
                    break;
                }

                retSoftwareBuildTime = responseDataString;
            } while (false);

            // The JObject is built on every path, so callers always get both properties and must
            // check both "Error" and a null "SoftwareBuildTime".
            var retJToken = new JObject();
            retJToken["Error"] = errorFlag;
            retJToken["SoftwareBuildTime"] = retSoftwareBuildTime;

            log.Debug("获取完成");

            return retJToken;
        }
    }
}
