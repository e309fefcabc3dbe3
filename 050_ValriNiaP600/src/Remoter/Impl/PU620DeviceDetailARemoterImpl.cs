/*
 * Queries one remote device over SNMP v2c for a fixed set of descriptive values and returns them
 * as a JSON object, or null. GetDeviceDetail starts a task instance, takes its task lock, parses
 * the address text, bulk-walks one OID subtree and passes the returned variables to
 * UnpackVariableList. Each variable is routed through a lazily built table that maps an exact OID
 * to a converter, and that converter writes one named property into a shared JObject. If any
 * variable has no converter or fails conversion, the whole object is dropped, so callers get
 * either a fully converted object or null. Once the lock is held, the task instance's status is
 * set to Error or Stop before returning.
 */
using Mimevan.Tools.Bus.Local;

using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;

using NLog;

using Nunycode;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;


using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// The OID-to-converter table is held in an instance field, so each instance of this service
    /// builds and reuses its own table.
    /// </summary>
    [AppService(Name = "PU620DeviceDetailARemoter", Type = typeof(IPU620DeviceDetailARemoter))]
    public class PU620DeviceDetailARemoterImpl : IPU620DeviceDetailARemoter
    {
        /// <summary>
        /// Returns null for empty input, for an unavailable task lock, for unparsable address text,
        /// for a failed or empty walk, and when any returned variable cannot be converted.
        /// Otherwise it returns a copy of the parsed object with an IPAddress property added.
        /// </summary>
        public JToken GetDeviceDetail(string param)
        {
            log.Debug("获取设备详情...");
            JToken result = null;
            // An empty or null address stops here, before any task instance is created or run.
            if(String.IsNullOrEmpty(param))
            {
                log.Debug("获取完成");
                return result;
            }
            // 创建实例
            ITTInstance ttInstance = new TTInstanceImpl();
            // 创建UI
            ITTUIWorker uiWorker = new TTUIWorkerImpl();
            // 定义UI创建方式
            uiWorker.OnCreateUI = () =>
            {
                // The UI factory builds a new page each time the worker calls it. When that
                // happens is decided by the task framework, not by this method.
                return new ETHATaskPage();
            };
            // 添加到容器
            ttInstance.AddObject(uiWorker);
            // 创建主任务工作机
            ITTMainWorker mainWorker = new TTMainWorkerImpl();
            // 添加到容器
            ttInstance.AddObject(mainWorker);
            // 启动实例，内部负责启动所有的任务工作机
            ttInstance.Run();
            // 获取任务锁
            object LOCK = TorvoLin.Common.TATK.TTLockHelper.GetTaskLock(ttInstance);
            // 判断当前锁是否可用
            if(null == LOCK)
            {
                // A null lock means the task cannot proceed. On this path the instance is shut
                // down, and it is the only path in this method that calls Shutdown.
                ttInstance.Shutdown();
                log.Debug("获取完成");
                return result;
            }
            // 至此，说明锁可用
            lock(LOCK)
            {
                // Starts as true, so every path that does not reach a successful, non-empty walk
                // ends with the Error status.
                bool isErrorHappened = true;
                IPAddress ipAddress = null;
                // Invalid text makes IPAddress.Parse throw. The catch only logs, leaving ipAddress
                // null so the SNMP block is skipped and Error is reported.
                try
                {
                    // 将IP地址字符串转为IPAddress类的实例
                    ipAddress = IPAddress.Parse(param);
                }
                catch(Exception ex)
                {
                    log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", param);
                }
                if(null != ipAddress)
                {
                    // 需要查询的入口OID
                    // 1.3.6.1.4.1.99619 企业节点
                    // 0x02   = 2 P600 (PU620)
                    // 0x01   = 1 运行状态（包含如下：）
                    // 0x01   =    1 设备名称
                    // 0x02   =    2 设备型号
                    // 0x03   =    3 硬件版本
                    // 0x04   =    4 软件版本
                    // 0x05   =    5 软件时间
                    // 0x06   =    6 序列号
                    // 0x07   =    7 运行时间
                    // 0x08   =    8 系统时间
                    // 0x09   =    9 部件位置
                    // 0x0A   =    10 部件号
                    string strCode = "1.3.6.1.4.1.99619.2.1";
                    // The walk root is the parent of the ten leaf OIDs registered in
                    // GetObjectIdentifierDictionary. WithinSubtree keeps the walk from going past
                    // this node.
                    var entryPointIP = new ObjectIdentifier(strCode);

                    // SNMP查询结果列表
                    List<Variable> variableList = new List<Variable>();

                    // 执行SNMP查询
                    int variableCnt = 0;
                    // Set only after BulkWalk returns without throwing, so a timeout or transport
                    // error leaves it false.
                    bool isWalkSucceeded = false;
                    // The walk sends GetBulk requests to UDP port 161, asks for up to 10
                    // repetitions per request and waits 3000 ms for each reply. Returned variables
                    // are appended to variableList. The context name, privacy provider and report
                    // message are null, which suits community-based v2 access.
                    try
                    {
                        // SNMP请求端口
                        int REQUEST_PORT = 161;
                        // SNMPV2的团体字符串
                        OctetString communityString = new OctetString(SNMPSettings.Community);
                        // 访问目标设备的终端信息
                        IPEndPoint target = new IPEndPoint(ipAddress, REQUEST_PORT);
                        // 查询超时时间, unit: ms
                        int receiveTimeOut = 3000;
                        // 每次批量查询的最大重复数
                        int maxRepetitions = 10;
                        // 查询报文类型
                        VersionCode version = VersionCode.V2;
                        // 启动Walk模式的SNMP查询
                        variableCnt = Messenger.BulkWalk(
                            version,
                            target,
                            communityString,
                            null,
                            entryPointIP,
                            variableList,
                            receiveTimeOut,
                            maxRepetitions,
                            WalkMode.WithinSubtree,
                            null,
                            null
                        );
                        isWalkSucceeded = true;
                    }
                    catch(Exception ex)
                    {
                        // Any exception from the walk, such as a timeout, is logged here. Whatever
                        // variables were already added to the list are then ignored, because
                        // isWalkSucceeded stays false.
                        log.Error(ex, "设备详情获取失败");
                    }
                    if(!isWalkSucceeded)
                    {
                    }
                    else if(variableList.Count < 1)
                    {
                        // The walk finished but found nothing under the root OID, so the status
                        // stays Error.
                        log.Error("设备详情获取失败3");
                    }
                    else
                    {
                        // 至此，说明获取SNMP访问结果成功
                        isErrorHappened = false;

                        // 下面对Variable列表进行解析
                        JToken detailJToken = UnpackVariableList(variableList);
                        // A null object at this point still counts as success for the status,
                        // which becomes Stop, but the caller receives null.
                        if(null != detailJToken)
                        {
                            // The copy is taken before IPAddress is added, so the object built by
                            // UnpackVariableList is never changed. The added value is the exact
                            // text the caller passed, not the parsed IPAddress.
                            result = detailJToken.DeepClone();
                            result["IPAddress"] = param;
                        }
                    }
                }
                // The status is written while still holding the task lock, so it reflects this one
                // query.
                if(isErrorHappened)
                {
                    ttInstance.UpdateStatus("Error");
                }
                else
                {
                    ttInstance.UpdateStatus("Stop");
                }
            }
            log.Debug("获取完成");
            // Null unless the walk succeeded and every variable was converted.
            return result;
        }

        /// <summary>
        /// 打印SNMP V2返回的Variable的内容
        /// </summary>
        /// <param name="param">Variable的实例</param>
        private void PrintVariable(Variable param)
        {
            // Produces a single debug line such as "Variable: {ObjectIdentifier: <oid>, SnmpData:
            // [04, 01, 41]}". A null variable, id or data prints NULL in that position.
            StringBuilder message = new StringBuilder("Variable: ");
            if(null == param)
            {
                message.Append("NULL");
                log.Debug(message.ToString());
                return;
            }
            message.Append("{ObjectIdentifier: ");
            var objectIdentifier = param.Id;
            if(null == objectIdentifier)
            {
                message.Append("NULL");
            }
            else
            {
                message.Append(objectIdentifier.ToString());
            }
            message.Append(", SnmpData: ");
            var snmpData = param.Data;
            if(null == snmpData)
            {
                message.Append("NULL");
            }
            else
            {
                message.Append("[");
                // ToBytes returns the data's encoded form. Each byte is printed as two lowercase
                // hex digits, comma-separated, so the bytes 4, 1 and 65 become "04, 01, 41". Empty
                // or null bytes leave the brackets empty.
                var bytes = snmpData.ToBytes();
                if(null != bytes)
                {
                    int cnt = bytes.Length;
                    if(cnt > 0)
                    {
                        // 使用自定义格式输出字节数组
                        StringBuilder strHex = new StringBuilder();
                        for(int i = 0; i < cnt; i = i + 1)
                        {
                            byte byteData = bytes[i];
                            if(strHex.Length > 0)
                            {
                                strHex.Append(", ");
                            }
                            var strTest = String.Format("{0:x2}", byteData);
                            strHex.Append(strTest);
                        }
                        message.Append(strHex.ToString());
                    }
                }
                message.Append("]");
            }
            message.Append("}");
            log.Debug(message.ToString());
        }

        /// <summary>
        /// Removes newlines only when the text ends with one. In that case every newline is
        /// removed, not just the last. So "ab\ncd\n" becomes "abcd", while "ab\ncd" is returned
        /// unchanged. Null and empty input come back as given.
        /// </summary>
        private string ReplaceString(string param)
        {
            string value = param;
            if(String.IsNullOrEmpty(param))
            {
                return value;
            }
            // 替换掉SSH的字符串末尾的'\n'换行符
            if(param.EndsWith("\n"))
            {
                // Passing null as the replacement deletes the matched characters.
                value = param.Replace("\n", null);
            }
            return value;
        }

        /// <summary>
        /// Like the other string converters below, this returns false only for a null target or
        /// data. The OctetString branch decodes the bytes as UTF-8, and any other SNMP type falls
        /// back to its ToString text.
        /// </summary>
        private bool GetDeviceName(JToken contextJToken, ISnmpData snmpData)
        {
            bool result = false;
            if(null == contextJToken)
            {
                return result;
            }
            if(null == snmpData)
            {
                return result;
            }
            string strValue = null;
            if(SnmpType.OctetString == snmpData.TypeCode)
            {
                // The type code has already been checked, so this cast is expected to succeed. The
                // null check guards the rare case where the object is not the OctetString class.
                OctetString data = snmpData as OctetString;
                if(null == data)
                {
                    return result;
                }
                strValue = data.ToString(Encoding.UTF8);
            }
            else
            {
                strValue = snmpData.ToString();
            }
            string strOut = strValue;
            // 如果返回的字符串是网络域名，则是Punycode编码的
            if(!String.IsNullOrEmpty(strValue) && strValue.StartsWith("xn--"))
            {
                strOut = Punycode.ToUnicode(strValue);
            }
            // Newline removal runs after Punycode decoding, so the trailing newline check applies
            // to the decoded text.
            string strClear = ReplaceString(strOut);
            contextJToken["DeviceName"] = strClear;
            result = true;
            return result;
        }

        /// <summary>
        /// Same conversion as GetDeviceName but without Punycode decoding, stored as DeviceType.
        /// </summary>
        private bool GetDeviceType(JToken contextJToken, ISnmpData snmpData)
        {
            bool result = false;
            if(null == contextJToken)
            {
                return result;
            }
            if(null == snmpData)
            {
                return result;
            }
            string strValue = null;
            if(SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString data = snmpData as OctetString;
                if(null == data)
                {
                    return result;
                }
                strValue = data.ToString(Encoding.UTF8);
            }
            else
            {
                strValue = snmpData.ToString();
            }
            string strClear = ReplaceString(strValue);
            contextJToken["DeviceType"] = strClear;
            result = true;
            return result;
        }

        /// <summary>
        /// Stores the hardware version text under HardwareVersion, using the same UTF-8 or ToString
        /// conversion and newline removal.
        /// </summary>
        private bool GetHardwareVersion(JToken contextJToken, ISnmpData snmpData)
        {
            bool result = false;
            if(null == contextJToken)
            {
                return result;
            }
            if(null == snmpData)
            {
                return result;
            }
            string strValue = null;
            if(SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString data = snmpData as OctetString;
                if(null == data)
                {
                    return result;
                }
                strValue = data.ToString(Encoding.UTF8);
            }
            else
            {
                strValue = snmpData.ToString();
            }
            string strClear = ReplaceString(strValue);
            contextJToken["HardwareVersion"] = strClear;
            result = true;
            return result;
        }

        /// <summary>
        /// Stores the software version text under SoftwareVersion with the same conversion rules.
        /// </summary>
        private bool GetSoftwareVersion(JToken contextJToken, ISnmpData snmpData)
        {
            bool result = false;
            if(null == contextJToken)
            {
                return result;
            }
            if(null == snmpData)
            {
                return result;
            }
            string strValue = null;
            if(SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString data = snmpData as OctetString;
                if(null == data)
                {
                    return result;
                }
                strValue = data.ToString(Encoding.UTF8);
            }
            else
            {
                strValue = snmpData.ToString();
            }
            string strClear = ReplaceString(strValue);
            contextJToken["SoftwareVersion"] = strClear;
            result = true;
            return result;
        }

        /// <summary>
        /// The build time is kept as text under SoftwareBuildTime. It is not parsed into a date
        /// here.
        /// </summary>
        private bool GetSoftwareBuildTime(JToken contextJToken, ISnmpData snmpData)
        {
            bool result = false;
            if(null == contextJToken)
            {
                return result;
            }
            if(null == snmpData)
            {
                return result;
            }
            string strValue = null;
            if(SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString data = snmpData as OctetString;
                if(null == data)
                {
                    return result;
                }
                strValue = data.ToString(Encoding.UTF8);
            }
            else
            {
                strValue = snmpData.ToString();
            }
            string strClear = ReplaceString(strValue);
            contextJToken["SoftwareBuildTime"] = strClear;
            result = true;
            return result;
        }

        /// <summary>
        /// Stores the serial number text under SerialNumber with the same conversion rules.
        /// </summary>
        private bool GetSerialNumber(JToken contextJToken, ISnmpData snmpData)
        {
            bool result = false;
            if(null == contextJToken)
            {
                return result;
            }
            if(null == snmpData)
            {
                return result;
            }
            string strValue = null;
            if(SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString data = snmpData as OctetString;
                if(null == data)
                {
                    return result;
                }
                strValue = data.ToString(Encoding.UTF8);
            }
            else
            {
                strValue = snmpData.ToString();
            }
            string strClear = ReplaceString(strValue);
            contextJToken["SerialNumber"] = strClear;
            result = true;
            return result;
        }

        /// <summary>
        /// Stores a TimeSpan tick count (100 ns units) under RunningTime. It accepts only Integer32
        /// or TimeTicks. Any other type is logged and returns false, which makes UnpackVariableList
        /// discard the whole result.
        /// </summary>
        private bool GetRunningTime(JToken contextJToken, ISnmpData snmpData)
        {
            bool result = false;
            if(null == contextJToken)
            {
                return result;
            }
            if(null == snmpData)
            {
                return result;
            }
            long longValue = 0;

            if(SnmpType.Integer32 == snmpData.TypeCode)
            {
                Integer32 data = snmpData as Integer32;
                if(null == data)
                {
                    return result;
                }
                // The signed value is added to 1970-01-01 as seconds and then subtracted again, so
                // the stored ticks equal the value times 10,000,000. For example, 90 gives
                // 900,000,000. A negative value gives negative ticks.
                int intValue = data.ToInt32();

                // 把获取的数据转为64位的浮点型
                double doubleValue = Convert.ToDouble(intValue);

                // 获取UTC 1970年1月1日0时0分0秒
                DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

                // 把UTC 1970年1月1日0时0分0秒与计数器的值累加，以便获取
                DateTime dtNew = dtStart.AddSeconds(doubleValue);

                // 计算目标日期和基准日期的差值，获得日期差，即目标日期对应基准日期增长的滴答数，1滴答对应100纳秒
                longValue = (dtNew - dtStart).Ticks;
            }
            else if(SnmpType.TimeTicks == snmpData.TypeCode)
            {
                TimeTicks timeTicks = snmpData as TimeTicks;
                if(null == timeTicks)
                {
                    return result;
                }
                // 获取返回的滴答数的值
                uint intTicks = timeTicks.ToUInt32();

                // 把获取的数据转为64位的浮点型
                double doubleValue = Convert.ToDouble(intTicks);

                // 获取UTC 1970年1月1日0时0分0秒
                DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

                // 把UTC 1970年1月1日0时0分0秒与计数器的值累加，以便获取
                DateTime dtNew = dtStart.AddSeconds(doubleValue);

                // 计算目标日期和基准日期的差值，获得日期差，即目标日期对应基准日期增长的滴答数，1滴答对应100纳秒
                longValue = (dtNew - dtStart).Ticks;
            }
            else
            {
                // The type code is printed as hexadecimal.
                string strMessage = String.Format("无法识别的SNMP响应数据类型: {0:x2}", (int)snmpData.TypeCode);
                // The format renders the type code as at least two lowercase hex digits, so a code
                // of 65 is logged as "41".
                log.Error(strMessage);
                return result;
            }
            contextJToken["RunningTime"] = longValue;
            result = true;
            return result;
        }

        /// <summary>
        /// Treats the value as seconds since 1970-01-01 UTC, converts it to the machine's local
        /// time and stores DateTime.ToBinary under SystemTime. The long keeps both the ticks and
        /// the Local kind, so DateTime.FromBinary can rebuild the same local moment. Types other
        /// than Integer32 and TimeTicks are logged and cause false.
        /// </summary>
        private bool GetSystemTime(JToken contextJToken, ISnmpData snmpData)
        {
            bool result = false;
            if(null == contextJToken)
            {
                return result;
            }
            if(null == snmpData)
            {
                return result;
            }
            long longValue = 0;

            if(SnmpType.Integer32 == snmpData.TypeCode)
            {
                Integer32 data = snmpData as Integer32;
                if(null == data)
                {
                    return result;
                }
                // 获取返回的UTC秒数，以1970年1月1日0时0分0秒作为初始值
                int intValue = data.ToInt32();

                // 把获取的数据转为64位的浮点型
                double doubleValue = Convert.ToDouble(intValue);

                // 获取UTC 1970年1月1日0时0分0秒
                DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

                // 把UTC 1970年1月1日0时0分0秒与计数器的值累加，以便获取
                // 获取当前UTC时间
                DateTime dtNew = dtStart.AddSeconds(doubleValue);

                // 转为当地时间
                DateTime dtLocalTime = dtNew.ToLocalTime();
                // For an Integer32 value of 0, this stores the binary form of midnight 1970-01-01
                // UTC as seen in the local time zone.
                longValue = dtLocalTime.ToBinary();
            }
            else if(SnmpType.TimeTicks == snmpData.TypeCode)
            {
                TimeTicks timeTicks = snmpData as TimeTicks;
                if(null == timeTicks)
                {
                    return result;
                }
                // 获取返回的滴答数的值
                uint intTicks = timeTicks.ToUInt32();

                // 把获取的数据转为64位的浮点型
                double doubleValue = Convert.ToDouble(intTicks);

                // 获取UTC 1970年1月1日0时0分0秒
                DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

                // 把UTC 1970年1月1日0时0分0秒与计数器的值累加，以便获取
                // 获取当前UTC时间
                DateTime dtNew = dtStart.AddSeconds(doubleValue);

                // 转为当地时间
                DateTime dtLocalTime = dtNew.ToLocalTime();
                // A TimeTicks value takes the same path as Integer32, with its unsigned count
                // treated as seconds since 1970.
                longValue = dtLocalTime.ToBinary();
            }
            else
            {
                // As in GetRunningTime, an unknown type code is logged in hex and fails the whole
                // unpack.
                string strMessage = String.Format("无法识别的SNMP响应数据类型: {0:x2}", (int)snmpData.TypeCode);
                log.Error(strMessage);
                return result;
            }
            contextJToken["SystemTime"] = longValue;
            result = true;
            return result;
        }

        /// <summary>
        /// Accepts three shapes. Integer32 becomes its decimal text, so 3 becomes "3". OctetString
        /// is decoded as UTF-8, and any other type uses ToString. The result is stored as text
        /// under DevicePosition.
        /// </summary>
        private bool GetDevicePosition(JToken contextJToken, ISnmpData snmpData)
        {
            bool result = false;
            if(null == contextJToken)
            {
                return result;
            }
            if(null == snmpData)
            {
                return result;
            }
            string strValue = null;
            if(SnmpType.Integer32 == snmpData.TypeCode)
            {
                Integer32 data = snmpData as Integer32;
                if(null == data)
                {
                    return result;
                }
                strValue = data.ToInt32().ToString();
            }
            else if(SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString data = snmpData as OctetString;
                if(null == data)
                {
                    return result;
                }
                strValue = data.ToString(Encoding.UTF8);
            }
            else
            {
                strValue = snmpData.ToString();
            }
            string strClear = ReplaceString(strValue);
            contextJToken["DevicePosition"] = strClear;
            result = true;
            return result;
        }

        /// <summary>
        /// Stores the part number text under PartNumber with the same UTF-8 or ToString conversion
        /// and newline removal.
        /// </summary>
        private bool GetPartNumber(JToken contextJToken, ISnmpData snmpData)
        {
            bool result = false;
            if(null == contextJToken)
            {
                return result;
            }
            if(null == snmpData)
            {
                return result;
            }
            string strValue = null;
            if(SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString data = snmpData as OctetString;
                if(null == data)
                {
                    return result;
                }
                strValue = data.ToString(Encoding.UTF8);
            }
            else
            {
                strValue = snmpData.ToString();
            }
            string strClear = ReplaceString(strValue);
            contextJToken["PartNumber"] = strClear;
            result = true;
            return result;
        }

        /// <summary>
        /// Filled on the first call to GetObjectIdentifierDictionary and reused afterwards. It maps
        /// each OID to the converter method for that OID.
        /// </summary>
        Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>> __ObjectIdentifierDictionary;

        /// <summary>
        /// Creates the dictionary if needed and fills it only when it is empty, so later calls
        /// return the same ten entries. Lookups depend on ObjectIdentifier equality, so only an
        /// exact OID matches; a longer OID under the same leaf has no entry.
        /// </summary>
        private Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>> GetObjectIdentifierDictionary()
        {
            if(null == __ObjectIdentifierDictionary)
            {
                __ObjectIdentifierDictionary = new Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>>();
            }
            if(__ObjectIdentifierDictionary.Count < 1)
            {
                // 需要查询的入口OID
                // 1.3.6.1.4.1.99619
                // 企业节点
                // 0x02       = 2
                // P600 (PU620)
                // 0x01       = 1
                // 运行状态（包含如下：）
                // 0x01       =    1
                // 设备名称
                string var010101 = "1.3.6.1.4.1.99619.2.1.1";
                var ojopr010101 = new ObjectIdentifier(var010101);

                // 0x02       =    2
                // 设备型号
                string var010102 = "1.3.6.1.4.1.99619.2.1.2";
                var ojopr010102 = new ObjectIdentifier(var010102);

                // 0x03       =    3
                // 硬件版本
                string var010103 = "1.3.6.1.4.1.99619.2.1.3";
                var ojopr010103 = new ObjectIdentifier(var010103);

                // 0x04       =    4
                // 软件版本
                string var010104 = "1.3.6.1.4.1.99619.2.1.4";
                var ojopr010104 = new ObjectIdentifier(var010104);

                // 0x05       =    5
                // 软件时间
                string var010105 = "1.3.6.1.4.1.99619.2.1.5";
                var ojopr010105 = new ObjectIdentifier(var010105);

                // 0x06       =    6
                // 序列号
                string var010106 = "1.3.6.1.4.1.99619.2.1.6";
                var ojopr010106 = new ObjectIdentifier(var010106);
                
                // 0x07       =    7
                // 运行时间
                string var010107 = "1.3.6.1.4.1.99619.2.1.7";
                var ojopr010107 = new ObjectIdentifier(var010107);

                // 0x08       =    8
                // 系统时间
                string var010108 = "1.3.6.1.4.1.99619.2.1.8";
                var ojopr010108 = new ObjectIdentifier(var010108);

                // 0x09       =    9
                // 部件位置
                string var010109 = "1.3.6.1.4.1.99619.2.1.9";
                var ojopr010109 = new ObjectIdentifier(var010109);

                // 0x0A       =    10
                // 部件号
                string var010110 = "1.3.6.1.4.1.99619.2.1.10";
                var ojopr010110 = new ObjectIdentifier(var010110);

                // All ten keys are distinct. Adding an OID that is already present would make
                // Dictionary.Add throw.
                __ObjectIdentifierDictionary.Add(ojopr010101, GetDeviceName);
                __ObjectIdentifierDictionary.Add(ojopr010102, GetDeviceType);
                __ObjectIdentifierDictionary.Add(ojopr010103, GetHardwareVersion);
                __ObjectIdentifierDictionary.Add(ojopr010104, GetSoftwareVersion);
                __ObjectIdentifierDictionary.Add(ojopr010105, GetSoftwareBuildTime);
                __ObjectIdentifierDictionary.Add(ojopr010106, GetSerialNumber);
                __ObjectIdentifierDictionary.Add(ojopr010107, GetRunningTime);
                __ObjectIdentifierDictionary.Add(ojopr010108, GetSystemTime);
                __ObjectIdentifierDictionary.Add(ojopr010109, GetDevicePosition);
                __ObjectIdentifierDictionary.Add(ojopr010110, GetPartNumber);
            }
            return __ObjectIdentifierDictionary;
        }

        /// <summary>
        /// Returns true only when the variable's OID has a converter and that converter succeeds. A
        /// null variable, a null id or data, or an OID with no entry all return false.
        /// </summary>
        private bool UnpackVariable(JToken contextJToken, Variable variable)
        {
            bool result = false;
            if(null == contextJToken)
            {
                return result;
            }
            // 打印入参Variable
            PrintVariable(variable);

            if(null == variable)
            {
                return result;
            }
            var objectIdentifierFunctionDictionary = GetObjectIdentifierDictionary();
            if(null == objectIdentifierFunctionDictionary)
            {
                return result;
            }
            if(objectIdentifierFunctionDictionary.Count < 1)
            {
                return result;
            }
            var variableObjectIdentifier = variable.Id;
            if(null == variableObjectIdentifier)
            {
                return result;
            }
            var variableSnmpData = variable.Data;
            if(null == variableSnmpData)
            {
                return result;
            }
            
            // The walk can return OIDs that are not in the table. Those fall through with result
            // still false, which UnpackVariableList treats as a failure.
            if(objectIdentifierFunctionDictionary.ContainsKey(variableObjectIdentifier))
            {
                Func<JToken, ISnmpData, bool> func = objectIdentifierFunctionDictionary[variableObjectIdentifier];
                if(null != func)
                {
                    result = func(contextJToken, variableSnmpData);
                }
            }
            return result;
        }

        /// <summary>
        /// Builds one JObject from all variables in list order. Converters write into it by
        /// property name, so if two variables map to the same property, the later one wins. Null or
        /// empty input returns null.
        /// </summary>
        private JToken UnpackVariableList(IList<Variable> param)
        {
            JToken result = null;
            if(null == param)
            {
                return result;
            }
            int cnt = param.Count;
            if(cnt < 1)
            {
                return result;
            }
            result = new JObject();
            foreach(Variable variable in param)
            {
                // The first variable that fails sets the result to null and stops the loop.
                // Properties already written are discarded with the object.
                bool ret = UnpackVariable(result, variable);
                if(!ret)
                {
                    result = null;
                    break;
                }
            }
            return result;
        }

        //NLog
        private static Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
