/*
 * Obtains a time value from a device over SNMP version 2 and returns it as a number in a JSON
 * object next to an Error flag. The address text is parsed, and one GET for a fixed object
 * identifier is sent to port 161 with SNMPSettings.Community and a 3000 ms timeout. The first
 * returned variable must echo that OID. Its value is then converted by SNMP type: TimeTicks and
 * Counter32 are treated as hundredths of a second added to 1970-01-01 00:00:00 and packed with
 * DateTime.ToBinary, and an Integer32 is used as is. A do/while(false) block lets any failed step
 * break to the JSON assembly, where SystemTime keeps its default of 0.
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
    /// 获取CI610系统时间远程接口
    /// </summary>
    [System.Obsolete]
    public class CI610SystemTimeARemoterImpl : ICI610SystemTimeARemoter
    {
        /// <summary>
        /// Static logger shared by all instances and named after this class.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Takes the device IP address as text. SystemTime is 0 whenever no value was converted, so
        /// callers should read it together with Error. For example, Error false with SystemTime 0
        /// can mean the OID matched but the value type could not be converted.
        /// </summary>
        public JToken GetSystemTime(string param)
        {
            // Starts the pair of debug messages that bracket each call, the second being written
            // just before the return.
            log.Debug("获取系统时间...");
            //默认认为请求超时
            bool requestTimeout = true;
            //返回结果
            long result = 0;
            //判断入参是否为null或空字符串
            if (string.IsNullOrEmpty(param))
            {
                //不进行操作
            }
            else
            {
                // Executes once. The breaks inside it, including those in the type branches
                // further down, all land on the JSON assembly after the loop.
                do
                {
                    //服务器IP地址
                    IPAddress ipAddress = null;
                    //尝试将字符串格式的IP地址转化为IPAddress类型的IP地址
                    try
                    {
                        // Only literal IPv4 or IPv6 addresses parse. Any other text throws and is
                        // handled below.
                        ipAddress = IPAddress.Parse(param);
                    }
                    //无法将字符串格式的IP地址转化为IPAddress类型的IP地址
                    catch (System.Exception ex)
                    {
                        // Leaves requestTimeout true and result 0, so the caller gets {Error:
                        // true, SystemTime: 0}.
                        log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", param);
                        //跳出语句
                        break;
                    }
                    //要执行的SNMP方法
                    string requestMethod = "1.3.6.1.4.1.99619.3.1.8";
                    //查询数据请求对象
                    ObjectIdentifier reqOid =
                        new ObjectIdentifier(requestMethod);
                    //返回结果
                    IList<Variable> variables = null;
                    //尝试发出远程请求,获取返回结果,如果发生SnmpRequestException异常说明请求失败即请求超时
                    try
                    {
                        // Synchronous GET on the standard SNMP agent port 161 that gives up after
                        // 3000 ms. The single variable carries a null value because only its OID
                        // is needed for a read.
                        variables = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddress, 161),
                            new OctetString(SNMPSettings.Community), new List<Variable> { new Variable(reqOid, null) }, 3000);
                    }
                    //发生异常
                    catch (System.Exception ex)
                    {
                        // Every exception type is caught here, so any failure to get an answer
                        // shows up as Error true.
                        log.Error(ex, "系统时间获取失败");
                        //跳出语句
                        break;
                    }
                    //判断返回结果是否为null
                    if (variables == null)
                    {
                        // This check and the two that follow only log and fall out of the loop,
                        // keeping Error true and SystemTime 0.
                        log.Error("系统时间获取失败1");
                    }
                    //返回计数对象数量小于1
                    else if (variables.Count < 1)
                    {
                        log.Error("系统时间获取失败2");
                    }
                    else
                    {
                        //获取计数对象
                        Variable variable = variables[0];
                        //判断获取的计数对象是否为null
                        if (variable == null)
                        {
                            log.Error("系统时间获取失败3");
                        }
                        else
                        {
                            //首先获取响应的请求方法
                            ObjectIdentifier responseMethod = variable.Id;
                            //判断获取成功否
                            if (responseMethod == null)
                            {
                                // A reply variable without an OID cannot be matched to the
                                // request, so it is handled as if no answer came.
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
                                    // Only the first variable is compared, as an exact
                                    // dotted-string match. Any other OID keeps Error true.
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
                                        // Error is false from here on, so every later failure
                                        // reports Error false with SystemTime 0.
                                        log.Error("无法获取响应数据");
                                    }
                                    else
                                    {
                                        //获取数据字节数组
                                        byte[] responseDataByteArray = data.ToBytes();
                                        //如果无法获取数据字节数组
                                        if (responseDataByteArray == null)
                                        {
                                            // ToBytes gives the value's full encoding, type and
                                            // length included, rather than the raw content that
                                            // GetRaw returns. This array is used only for the
                                            // debug dump; the conversion below works on data
                                            // itself.
                                            log.Error("无法获取响应数据字节数组");
                                        }
                                        //如果成功获取到数据字节数组
                                        else
                                        {
                                            //数据字节数组长度
                                            int responseDataByteArrayLength = responseDataByteArray.Length;
                                            //创建StringBuilder对象
                                            StringBuilder strBuilder =
                                                new StringBuilder("ResponseDataByteArray: [");
                                            //如果长度大于0
                                            if (responseDataByteArrayLength > 0)
                                            {
                                                //遍历所有字节
                                                for (int cntL = 0; cntL < responseDataByteArrayLength; cntL++)
                                                {
                                                    //除第一个以外字节之间以“，”分隔
                                                    if (cntL > 0) strBuilder.Append(", ");
                                                    //拼接字节
                                                    strBuilder.Append(responseDataByteArray[cntL].ToString());
                                                }
                                            }
                                            // Closes the dump; for example, bytes 67, 1, 100 are
                                            // written as "ResponseDataByteArray: [67, 1, 100]".
                                            strBuilder.Append("]");
                                            // After this dump the value is converted by type. A
                                            // TimeTicks of 100 hundredths becomes a one-second
                                            // span, giving 1970-01-01 00:00:01. That DateTime has
                                            // Kind Unspecified, for which ToBinary equals its
                                            // Ticks, so SystemTime is 621355968010000000.
                                            log.Debug(strBuilder.ToString());
                                            //如果返回的SnmpData对象是时钟对象
                                            if (data.TypeCode == SnmpType.TimeTicks)
                                            {
                                                //把SnmpData对象转化为时钟对象
                                                TimeTicks timeTicks = data as TimeTicks;
                                                //如果转换失败
                                                if (timeTicks == null)
                                                {
                                                    // TypeCode reported TimeTicks but the cast failed;
                                                    // the break exits the loop with Error already false
                                                    // and SystemTime 0.
                                                    log.Error("无法获取时间计数对象");
                                                    //跳出语句
                                                    break;
                                                }
                                                //获取时间跨度
                                                TimeSpan span = timeTicks.ToTimeSpan();
                                                //创建时间对象
                                                DateTime sysTime = new DateTime(1970, 1, 1, 0, 0, 0);
                                                //相加并转换为二进制类型的时间
                                                result = (sysTime + span).ToBinary();
                                            }
                                            //如果是32位无符号整数计数对象
                                            else if (data.TypeCode == SnmpType.Counter32)
                                            {
                                                //把SnmpData对象转化为无符号整数计数对象
                                                Counter32 unsignedIntegerCounter = data as Counter32;
                                                //如果转换失败
                                                if (unsignedIntegerCounter == null)
                                                {
                                                    // The Counter32 branch reads the count as hundredths
                                                    // of a second by wrapping it in TimeTicks, so a
                                                    // Counter32 of 100 yields the same
                                                    // 621355968010000000 as a TimeTicks of 100. If the
                                                    // cast fails, this break leaves SystemTime 0 with
                                                    // Error false.
                                                    log.Error("无法获取32位计数对象");
                                                    //跳出语句
                                                    break;
                                                }
                                                //获取32位无符号整数
                                                uint duration = unsignedIntegerCounter.ToUInt32();
                                                //实例化时钟对象
                                                TimeTicks timeTicks = new TimeTicks(duration);
                                                //获取时间跨度
                                                TimeSpan span = timeTicks.ToTimeSpan();
                                                //创建时间对象
                                                DateTime sysTime = new DateTime(1970, 1, 1, 0, 0, 0);
                                                //相加并转换为二进制类型的时间
                                                result = (sysTime + span).ToBinary();
                                            }
                                            else
                                            {
                                                //解析系统时间
                                                Integer32 integer32 = data as Integer32;
                                                // Every type other than TimeTicks and Counter32
                                                // reaches this cast, so an OctetString reply, for
                                                // example, fails here.
                                                if (integer32 == null)
                                                {
                                                    // Breaking here reports Error false with SystemTime
                                                    // 0, just as in the other failed-cast branches.
                                                    log.Error("无法获取32位整数对象");
                                                    //跳出语句
                                                    break;
                                                }
                                                // The int is widened to long with no epoch
                                                // conversion.
                                                result = integer32.ToInt32();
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
            //添加系统时间
            obj["SystemTime"] = result;
            // Written once Error and SystemTime are in the object, on every path that reaches the
            // assembly.
            log.Debug("获取完成");
            //返回对象
            return obj;
        }
    }
}
