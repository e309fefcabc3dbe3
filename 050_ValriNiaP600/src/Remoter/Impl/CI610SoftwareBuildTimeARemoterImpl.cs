/*
 * Reads one text value, a software build time, from a remote device over SNMP version 2 and
 * returns it wrapped in a JSON object. The caller's address text is parsed, and a single GET for a
 * fixed object identifier goes to port 161 with the community string from SNMPSettings and a 3000
 * ms timeout. The first returned variable is then checked step by step. A do/while(false) block
 * lets each failed step break straight to the JSON assembly, so the handled failures come back as
 * data (an Error flag plus a null SoftwareBuildTime) rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using System.Text;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// 获取读取机软件构建时间远程接口
    /// </summary>
    [System.Obsolete]
    public class CI610SoftwareBuildTimeARemoterImpl : ICI610SoftwareBuildTimeARemoter
    {
        /// <summary>
        /// Static, so all instances share one logger; GetCurrentClassLogger names it after this
        /// class, which is how these messages are told apart from the near-identical ones of the
        /// sibling remoters.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Takes the device IP address as text and does not return null. A null or empty param
        /// skips all work and yields {Error: true, SoftwareBuildTime: null}. Error turns false only
        /// when the reply's first variable carries exactly the requested OID. SoftwareBuildTime is
        /// then filled only if that value is an OctetString that decodes to a non-empty string.
        /// </summary>
        public JToken GetSoftwareBuildTime(string param)
        {
            // Pairs with the debug message at the end, so the two bracket each call in the log,
            // including calls with an empty param.
            log.Debug("获取软件构建时间...");
            //默认认为请求超时
            bool requestTimeout = true;
            //返回结果
            string result = null;
            //判断入参是否为null或空字符串
            if (string.IsNullOrEmpty(param))
            {
                //不进行操作
            }
            else
            {
                // Runs exactly once. A break anywhere inside jumps past the remaining checks to
                // the JSON assembly, with requestTimeout and result as they stand at that moment.
                do
                {
                    //服务器IP地址
                    IPAddress ipAddress = null;
                    //尝试将字符串格式的IP地址转化为IPAddress类型的IP地址
                    try
                    {
                        // Accepts IPv4 or IPv6 literals only. A hostname or malformed text throws
                        // here instead of being resolved. Null never reaches this point because of
                        // the guard above.
                        ipAddress = IPAddress.Parse(param);
                    }
                    //无法将字符串格式的IP地址转化为IPAddress类型的IP地址
                    catch (System.Exception ex)
                    {
                        // After this break the response is {Error: true, SoftwareBuildTime: null},
                        // the same as for an empty param.
                        log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", param);
                        //跳出语句
                        break;
                    }
                    //要执行的SNMP方法
                    string requestMethod = "1.3.6.1.4.1.99619.3.1.5";
                    //查询数据请求对象
                    ObjectIdentifier reqOid =
                        new ObjectIdentifier(requestMethod);
                    //返回结果
                    IList<Variable> variables = null;
                    //尝试发出远程请求,获取返回结果,如果发生SnmpRequestException异常说明请求失败即请求超时
                    try
                    {
                        // Blocks for up to 3000 ms on the standard SNMP agent port 161. The
                        // request list holds one variable whose value is null, because a GET needs
                        // only the OID.
                        variables = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddress, 161),
                            new OctetString(SNMPSettings.Community), new List<Variable> { new Variable(reqOid, null) }, 3000);
                    }
                    //发生异常
                    catch (System.Exception ex)
                    {
                        // Any exception lands here, not only a timeout, and each one leaves Error
                        // true.
                        log.Error(ex, "软件构建时间获取失败");
                        //跳出语句
                        break;
                    }
                    //判断返回结果是否为null
                    if (variables == null)
                    {
                        // This guard and the two after it only log and then fall out of the loop
                        // body, so a null list, an empty list or a null first entry all leave
                        // Error true.
                        log.Error("软件构建时间获取失败1");
                    }
                    //返回计数对象数量小于1
                    else if (variables.Count < 1)
                    {
                        log.Error("软件构建时间获取失败2");
                    }
                    else
                    {
                        //获取计数对象
                        Variable variable = variables[0];
                        //判断获取的计数对象是否为null
                        if (variable == null)
                        {
                            log.Error("软件构建时间获取失败3");
                        }
                        else
                        {
                            //首先获取响应的请求方法
                            ObjectIdentifier responseMethod = variable.Id;
                            //判断获取成功否
                            if (responseMethod == null)
                            {
                                // A reply without an OID is treated like no reply: Error stays
                                // true.
                                log.Error("无法获取响应的请求方法");
                            }
                            else
                            {
                                //获取响应方法的字符串
                                string strResponseMethod = responseMethod.ToString();
                                //如果无法获取响应方法的字符串
                                if (string.IsNullOrEmpty(strResponseMethod))
                                {
                                    log.Error("无法获取响应方法的字符串");
                                }
                                //如果请求方法和响应方法不一样
                                else if (strResponseMethod != requestMethod)
                                {
                                    // Only the first variable is examined, and it must match the
                                    // dotted OID string exactly. A reply for any other OID is
                                    // rejected here and still reported as Error true.
                                    log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}",
                                        requestMethod, strResponseMethod);
                                }
                                else
                                {
                                    //如果请求方法和响应方法一样,说明请求未超时
                                    requestTimeout = false;
                                    //获取计数对象
                                    ISnmpData data = variable.Data;
                                    //判断计数对象是否为null
                                    if (data == null)
                                    {
                                        // Error is already false from this point on, so a missing
                                        // value gives Error false with a null SoftwareBuildTime;
                                        // callers cannot tell this apart from a decoding failure
                                        // by the flag alone.
                                        log.Error("无法获取响应数据");
                                    }
                                    else
                                    {
                                        //获取数据字节数组
                                        byte[] responseDataByteArray = (data as OctetString)?.GetRaw();
                                        //如果无法获取数据字节数组
                                        if (responseDataByteArray == null)
                                        {
                                            // Reached when the value is of another SNMP type: the
                                            // as-cast yields null, and ?. then skips GetRaw.
                                            log.Error("无法获取响应数据字节数组");
                                        }
                                        //如果成功获取到数据字节数组
                                        else
                                        {
                                            //数据字节数组长度
                                            int ipv4ByteArrayLength = responseDataByteArray.Length;
                                            //创建StringBuilder对象
                                            StringBuilder strBuilder =
                                                new StringBuilder("ResponseDataByteArray: [");
                                            //如果长度大于0
                                            if (ipv4ByteArrayLength > 0)
                                            {
                                                //遍历所有字节
                                                for (int cntL = 0; cntL < ipv4ByteArrayLength; cntL++)
                                                {
                                                    //除第一个以外字节之间以“，”分隔
                                                    if (cntL > 0) strBuilder.Append(", ");
                                                    //拼接字节
                                                    strBuilder.Append(responseDataByteArray[cntL].ToString());
                                                }
                                            }
                                            // Closes the list. An empty value logs as
                                            // "ResponseDataByteArray: []", and the bytes 49, 46,
                                            // 48 log as "ResponseDataByteArray: [49, 46, 48]".
                                            strBuilder.Append("]");
                                            // The dump is written before decoding, so the raw
                                            // bytes appear in the log even when the decoded text
                                            // later turns out empty.
                                            log.Debug(strBuilder.ToString());
                                            //数据字节对象
                                            OctetString value = null;
                                            //尝试实例化数据字节对象
                                            try
                                            {
                                                // The bytes are the OctetString's content, without
                                                // its type and length.
                                                value = new OctetString(responseDataByteArray);
                                            }
                                            //捕捉数据字节对象实例化过程的异常
                                            catch (System.Exception ex)
                                            {
                                                log.Error(ex, "无法将响应字节数组转化为字符串");
                                            }
                                            //把字节数组转换为字符串
                                            string responseDataStr =
                                                value.ToString(System.Text.Encoding.UTF8);
                                            //如果无法获取字符串
                                            if (string.IsNullOrEmpty(responseDataStr))
                                            {
                                                // The bytes are decoded as UTF-8, so 49, 46, 48
                                                // become "1.0". A zero-length value decodes to an
                                                // empty string and lands here, leaving
                                                // SoftwareBuildTime null while Error is false.
                                                log.Error("无法获取软件构建时间字符串");
                                            }
                                            else
                                            {
                                                //解析软件构建时间
                                                result = responseDataStr;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                } while (false);
            }
            //加载JSON对象
            JToken obj = new JObject();
            //添加是否发生异常标志
            obj["Error"] = requestTimeout;
            //添加软件构建时间
            obj["SoftwareBuildTime"] = result;
            // Reached on every handled path, after the JSON object has been filled in.
            log.Debug("获取完成");
            //返回对象
            return obj;
        }
    }
}
