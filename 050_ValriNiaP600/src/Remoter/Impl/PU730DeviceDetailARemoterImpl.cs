/*
 * Fetches a remote device's details over SNMP and returns them as a JSON object. GetDeviceDetail
 * parses the caller's IP string and, under a task instance's lock, bulk-walks one SNMP v2 subtree
 * on port 161. It then hands the collected variables to UnpackVariableList, which feeds each one
 * to UnpackVariable. UnpackVariable looks the variable's exact OID up in a lazily filled table of
 * ten handlers, and each handler decodes its value into one named property of a shared JObject. A
 * single variable that no handler accepts makes the whole result null; on success the caller adds
 * the queried address to a deep copy of the object.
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
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU730DeviceDetailARemoter", Type = typeof(IPU730DeviceDetailARemoter))]
    public class PU730DeviceDetailARemoterImpl : IPU730DeviceDetailARemoter
    {
        /// <summary>
        /// 依据远程设备的IP地址获取设备详情
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public JToken GetDeviceDetail(string param)
        {
            log.Debug("获取设备详情...");

            // Stays null on every failure path: empty input, no lock object, a bad address, a
            // failed or empty walk, or any variable that no handler accepts.
            JToken result = null;

            // Null or empty input returns at once, before any task instance exists, so nothing
            // needs shutting down on this path.
            if (string.IsNullOrEmpty(param))
            {
                log.Debug("获取完成");
                return result;
            }

            // A task instance is built and run before the SNMP work, and the lock object it yields
            // guards the walk and the final status update.
            ITTInstance instance = new TTInstanceImpl();

            {
                ITTUIWorker uiTask = new TTUIWorkerImpl();
                // The page is not built here: OnCreateUI holds a delegate that creates a new
                // ETHATaskPage each time it is invoked.
                uiTask.OnCreateUI = () => new ETHATaskPage();
                instance.AddObject(uiTask);
            }

            {
                ITTMainWorker logic = new TTMainWorkerImpl();
                instance.AddObject(logic);
            }

            instance.Run();

            // The lock object is taken from the instance after Run. A null one leaves nothing to
            // synchronise on, so the instance is shut down and null is returned without touching
            // the network.
            var obj = TTLockHelper.GetTaskLock(instance);

            if (null == obj)
            {
                instance.Shutdown();
                log.Debug("获取完成");
                return result;
            }

            // Everything from address parsing to the status update runs inside this block, so
            // other code that locks the same object waits until it ends.
            lock (obj)
            {
                // Starts as true so every early jump to the exit label reports Error. It only
                // turns false once the walk has returned at least one variable.
                bool isError = true;

                IPAddress iPAddress = null;
                try
                {
                    // IPAddress.Parse throws on text that is not an IPv4 or IPv6 literal, such as
                    // a host name; the exception is logged and the status becomes Error.
                    iPAddress = IPAddress.Parse(param);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", param);
                    goto __ExitProcessing;
                }

                // Root of the walked subtree; the handler table's keys are its direct children .1
                // to .10.
                string oidString = "1.3.6.1.4.1.99619.4.1";
                ObjectIdentifier objectIdentifier = new ObjectIdentifier(oidString);

                // BulkWalk appends each variable it receives to this list, which starts empty and
                // is only read after the call returns.
                List<Variable> varList = new List<Variable>();
                {
                    int retValue = 0;
                    try
                    {
                        // SNMP v2c bulk walk on the standard agent port 161, using the configured
                        // community string with no context name. It uses a 3000 ms timeout and up
                        // to 10 repetitions per request, and WithinSubtree stops once returned
                        // OIDs leave the root. The count it returns is not used further; only the
                        // filled list is.
                        retValue = Messenger.BulkWalk(
                            VersionCode.V2,
                            new IPEndPoint(iPAddress, 161),
                            new OctetString(SNMPSettings.Community),
                            null,
                            objectIdentifier,
                            varList,
                            3000,
                            10,
                            WalkMode.WithinSubtree,
                            null,
                            null);
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the walk is logged and ends the call with Error
                        // status and a null result.
                        log.Error(ex, "设备详情获取失败");
                        goto __ExitProcessing;
                    }
                }

                // A walk that finds nothing under the root counts as an error even though no
                // exception was thrown.
                if (varList.Count < 1)
                {
                    log.Error("设备详情获取失败3");
                    goto __ExitProcessing;
                }

                // From here on the status ends as Stop, even if unpacking fails below; in that
                // case result stays null.
                isError = false;

                // Passes the whole list at once; a null return means some variable failed, and
                // result is left null.
                JToken tmpResult = UnpackVariableList(varList);
                if (null == tmpResult)
                {
                    goto __ExitProcessing;
                }

                // The unpacked object is deep-cloned before IPAddress is added, so the returned
                // token shares no nodes with tmpResult. The caller's original string, not the
                // parsed address, is stored.
                result = tmpResult.DeepClone();
                result["IPAddress"] = param;

            // Every path inside the lock ends here, so the status is set exactly once for each
            // call that obtained the lock.
            __ExitProcessing:

                if (isError)
                {
                    // Reached from a bad address, a walk exception or an empty walk.
                    instance.UpdateStatus("Error");
                }
                else
                {
                    // Reached after a non-empty walk, whether unpacking produced an object or not.
                    instance.UpdateStatus("Stop");
                }
            }

            log.Debug("获取完成");

            return result;
        }

        /// <summary>
        /// Writes one Debug line per variable, e.g. Variable: {ObjectIdentifier: &lt;oid&gt;,
        /// SnmpData: [04, 01]}, with NULL standing in for a missing variable, Id or Data.
        /// </summary>
        private void PrintVariable(Variable param)
        {
            StringBuilder output = new StringBuilder("Variable: ");

            if (null == param)
            {
                output.Append("NULL");
            }
            else
            {
                output.Append("{ObjectIdentifier: ");

                ObjectIdentifier objIdentifier = param.Id;
                if (null == objIdentifier)
                {
                    output.Append("NULL");
                }
                else
                {
                    output.Append(objIdentifier.ToString());
                }

                output.Append(", SnmpData: ");

                ISnmpData snmpData = param.Data;
                if (null == snmpData)
                {
                    output.Append("NULL");
                }
                else
                {
                    output.Append("[");

                    // Each byte returned by ToBytes becomes two lower-case hex digits, joined by a
                    // comma and space; a null or empty array leaves the brackets empty, giving [].
                    byte[] bytes = snmpData.ToBytes();
                    if (null != bytes)
                    {
                        int bytesLength = bytes.Length;
                        if (bytesLength > 0)
                        {
                            StringBuilder builder = new StringBuilder();

                            for (int index = 0; index < bytesLength; index++)
                            {
                                var item = bytes[index];

                                if (builder.Length > 0)
                                {
                                    builder.Append(", ");
                                }

                                // x2 pads to two digits, so 10 becomes 0a and 255 becomes ff.
                                var value = string.Format("{0:x2}", item);

                                builder.Append(value);
                            }

                            output.Append(builder.ToString());
                        }
                    }

                    output.Append("]");
                }

                output.Append("}");
            }

            log.Debug(output.ToString());
        }

        /// <summary>
        /// Strips newlines only when the text ends with one, and then removes every \n, not just
        /// the last: "A\nB\n" becomes "AB", while "A\nB" comes back unchanged. Null and empty input
        /// are returned as given.
        /// </summary>
        private string ReplaceString(string param)
        {
            string retValue = param;
            if (string.IsNullOrEmpty(param))
            {
                goto __ExitProcessing;
            }

            if (param.EndsWith("\n"))
            {
                // A null replacement deletes each occurrence of the match.
                retValue = param.Replace("\n", null);
            }

        __ExitProcessing:

            return retValue;
        }

        /// <summary>
        /// 获取设备名称
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="snmpData"></param>
        /// <returns></returns>
        private bool GetDeviceName(JToken contextJToken, ISnmpData snmpData)
        {
            // Returns false only for a null context, null data, or an OctetString-typed value that
            // fails the cast; otherwise DeviceName is written and true returned.
            bool retValue = false;

            if (null == contextJToken)
            {
                goto __ExitProcessing;
            }

            if (null == snmpData)
            {
                goto __ExitProcessing;
            }

            string tmpString = null;

            // OctetString values are decoded as UTF-8 text; any other type falls back to the
            // data's own ToString form.
            if (SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString octetString = snmpData as OctetString;
                if (null == octetString)
                {
                    goto __ExitProcessing;
                }

                tmpString = octetString.ToString(Encoding.UTF8);
            }
            else
            {
                tmpString = snmpData.ToString();
            }

            string unicodeString = tmpString;
            if (string.IsNullOrEmpty(tmpString))
            {
            }
            else
            {
                // A value that begins with the Punycode prefix xn-- is converted to Unicode as one
                // whole string; other values pass through unchanged.
                if (tmpString.StartsWith("xn--"))
                {
                    unicodeString = Nunycode.Punycode.ToUnicode(tmpString);
                }
            }

            // Newline stripping runs after the Punycode step, so it sees the converted text.
            string valueString = ReplaceString(unicodeString);

            contextJToken["DeviceName"] = valueString;

            retValue = true;
        __ExitProcessing:

            return retValue;
        }

        /// <summary>
        /// 获取设备类型
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="snmpData"></param>
        /// <returns></returns>
        private bool GetDeviceType(JToken contextJToken, ISnmpData snmpData)
        {
            // Same decoding as the name handler without the Punycode step: UTF-8 for OctetString,
            // ToString otherwise, then trailing-newline stripping before DeviceType is set.
            bool retValue = false;

            if (null == contextJToken)
            {
                goto __ExitProcessing;
            }

            if (null == snmpData)
            {
                goto __ExitProcessing;
            }

            string tmpString = null;

            if (SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString octetString = snmpData as OctetString;
                if (null == octetString)
                {
                    goto __ExitProcessing;
                }

                tmpString = octetString.ToString(Encoding.UTF8);
            }
            else
            {
                tmpString = snmpData.ToString();
            }

            string valueString = ReplaceString(tmpString);

            contextJToken["DeviceType"] = valueString;

            retValue = true;
        __ExitProcessing:

            return retValue;
        }

        /// <summary>
        /// 获取硬件版本
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="snmpData"></param>
        /// <returns></returns>
        private bool GetHardwareVersion(JToken contextJToken, ISnmpData snmpData)
        {
            // Same text pattern as DeviceType, writing HardwareVersion.
            bool retValue = false;

            if (null == contextJToken)
            {
                goto __ExitProcessing;
            }

            if (null == snmpData)
            {
                goto __ExitProcessing;
            }

            string tmpString = null;

            if (SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString octetString = snmpData as OctetString;
                if (null == octetString)
                {
                    goto __ExitProcessing;
                }

                tmpString = octetString.ToString(Encoding.UTF8);
            }
            else
            {
                tmpString = snmpData.ToString();
            }

            string valueString = ReplaceString(tmpString);

            contextJToken["HardwareVersion"] = valueString;

            retValue = true;
        __ExitProcessing:

            return retValue;
        }

        /// <summary>
        /// 软件版本
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="snmpData"></param>
        /// <returns></returns>
        private bool GetSoftwareVersion(JToken contextJToken, ISnmpData snmpData)
        {
            // Same text pattern, writing SoftwareVersion.
            bool retValue = false;

            if (null == contextJToken)
            {
                goto __ExitProcessing;
            }

            if (null == snmpData)
            {
                goto __ExitProcessing;
            }

            string tmpString = null;

            if (SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString octetString = snmpData as OctetString;
                if (null == octetString)
                {
                    goto __ExitProcessing;
                }

                tmpString = octetString.ToString(Encoding.UTF8);
            }
            else
            {
                tmpString = snmpData.ToString();
            }

            string valueString = ReplaceString(tmpString);

            contextJToken["SoftwareVersion"] = valueString;

            retValue = true;
        __ExitProcessing:

            return retValue;
        }

        /// <summary>
        /// 软件构建时间
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="snmpData"></param>
        /// <returns></returns>
        private bool GetSoftwareBuildTime(JToken contextJToken, ISnmpData snmpData)
        {
            // The build time is kept as the decoded text and is not parsed into a date.
            bool retValue = false;

            if (null == contextJToken)
            {
                goto __ExitProcessing;
            }

            if (null == snmpData)
            {
                goto __ExitProcessing;
            }

            string tmpString = null;

            if (SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString octetString = snmpData as OctetString;
                if (null == octetString)
                {
                    goto __ExitProcessing;
                }

                tmpString = octetString.ToString(Encoding.UTF8);
            }
            else
            {
                tmpString = snmpData.ToString();
            }

            string valueString = ReplaceString(tmpString);

            contextJToken["SoftwareBuildTime"] = valueString;

            retValue = true;
        __ExitProcessing:

            return retValue;
        }

        /// <summary>
        /// 序列号
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="snmpData"></param>
        /// <returns></returns>
        private bool GetSerialNumber(JToken contextJToken, ISnmpData snmpData)
        {
            // Same text pattern, writing SerialNumber.
            bool retValue = false;

            if (null == contextJToken)
            {
                goto __ExitProcessing;
            }

            if (null == snmpData)
            {
                goto __ExitProcessing;
            }

            string tmpString = null;

            if (SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString octetString = snmpData as OctetString;
                if (null == octetString)
                {
                    goto __ExitProcessing;
                }

                tmpString = octetString.ToString(Encoding.UTF8);
            }
            else
            {
                tmpString = snmpData.ToString();
            }

            string valueString = ReplaceString(tmpString);

            contextJToken["SerialNumber"] = valueString;

            retValue = true;
        __ExitProcessing:

            return retValue;
        }

        /// <summary>
        /// 运行时间
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="snmpData"></param>
        /// <returns></returns>
        private bool GetRunningTime(JToken contextJToken, ISnmpData snmpData)
        {
            // Stores RunningTime as a TimeSpan tick count. The value is taken as seconds, added to
            // the Unix epoch and the epoch subtracted again, which yields seconds times
            // 10,000,000; an input of 90 becomes 900,000,000. Only Integer32 and TimeTicks are
            // accepted, and any other type returns false, which makes the whole detail result
            // null.
            bool retValue = false;

            if (null == contextJToken)
            {
                goto __ExitProcessing;
            }

            if (null == snmpData)
            {
                goto __ExitProcessing;
            }

            long datetimeLong = 0;

            if (SnmpType.Integer32 == snmpData.TypeCode)
            {
                Integer32 integerObject = snmpData as Integer32;
                if (null == integerObject)
                {
                    goto __ExitProcessing;
                }

                // A negative Integer32 gives a negative span; for example, -5 yields -50,000,000
                // ticks.
                int seconds = integerObject.ToInt32();
                double doubleValue = Convert.ToDouble(seconds);

                DateTime initDatetime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

                DateTime valueDatetime = initDatetime.AddSeconds(doubleValue);

                TimeSpan offset = valueDatetime - initDatetime;
                datetimeLong = offset.Ticks;
            }
            else if (SnmpType.TimeTicks == snmpData.TypeCode)
            {
                TimeTicks timeTicksObject = snmpData as TimeTicks;
                if (null == timeTicksObject)
                {
                    goto __ExitProcessing;
                }

                // TimeTicks is read unsigned, so values above int.MaxValue still come out
                // positive; the same seconds-to-ticks conversion as the Integer32 branch follows.
                uint seconds = timeTicksObject.ToUInt32();
                double doubleValue = Convert.ToDouble(seconds);

                DateTime initDatetime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

                DateTime valueDatetime = initDatetime.AddSeconds(doubleValue);

                TimeSpan offset = valueDatetime - initDatetime;
                datetimeLong = offset.Ticks;
            }
            else
            {
                // {0:x2} prints the numeric type code as at least two hex digits; a code of 10
                // appears as 0a.
                string message = string.Format("无法识别的SNMP响应数据类型: {0:x2}", (int)snmpData.TypeCode);
                log.Error(message);
                goto __ExitProcessing;
            }

            contextJToken["RunningTime"] = datetimeLong;

            retValue = true;
        __ExitProcessing:

            return retValue;
        }

        /// <summary>
        /// 系统时间
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="snmpData"></param>
        /// <returns></returns>
        private bool GetSystemTime(JToken contextJToken, ISnmpData snmpData)
        {
            // Stores SystemTime as DateTime.ToBinary of a local time. The value counts seconds
            // from the Unix epoch in UTC, is shifted to this machine's time zone and packed
            // together with its Kind. Readers must decode it with DateTime.FromBinary rather than
            // treat it as ticks, and the stored number depends on the zone of the machine running
            // this code.
            bool retValue = false;

            if (null == contextJToken)
            {
                goto __ExitProcessing;
            }

            if (null == snmpData)
            {
                goto __ExitProcessing;
            }

            long datetimeLong = 0;

            if (SnmpType.Integer32 == snmpData.TypeCode)
            {
                Integer32 integerObject = snmpData as Integer32;
                if (null == integerObject)
                {
                    goto __ExitProcessing;
                }

                int seconds = integerObject.ToInt32();
                double doubleValue = Convert.ToDouble(seconds);

                DateTime initDatetime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

                DateTime valueDatetime = initDatetime.AddSeconds(doubleValue);

                // ToLocalTime must come before ToBinary; packing the UTC value instead would store
                // a different Kind and no zone shift.
                datetimeLong = valueDatetime.ToLocalTime().ToBinary();
            }
            else if (SnmpType.TimeTicks == snmpData.TypeCode)
            {
                TimeTicks timeTicksObject = snmpData as TimeTicks;
                if (null == timeTicksObject)
                {
                    goto __ExitProcessing;
                }

                uint seconds = timeTicksObject.ToUInt32();
                double doubleValue = Convert.ToDouble(seconds);

                DateTime valueDatetime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // Same conversion as the Integer32 branch, done in one expression on the unsigned
                // value.
                datetimeLong = valueDatetime.AddSeconds(doubleValue).ToLocalTime().ToBinary();
            }
            else
            {
                string message = string.Format("无法识别的SNMP响应数据类型: {0:x2}", (int)snmpData.TypeCode);
                log.Error(message);
                goto __ExitProcessing;
            }

            contextJToken["SystemTime"] = datetimeLong;

            retValue = true;
        __ExitProcessing:

            return retValue;
        }

        /// <summary>
        /// 设备位置
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="snmpData"></param>
        /// <returns></returns>
        private bool GetDevicePosition(JToken contextJToken, ISnmpData snmpData)
        {
            bool retValue = false;

            if (null == contextJToken)
            {
                goto __ExitProcessing;
            }

            if (null == snmpData)
            {
                goto __ExitProcessing;
            }

            string tmpString = null;

            // Unlike the text handlers, this one also accepts Integer32 and writes it as its
            // decimal string, e.g. 7 becomes "7", so DevicePosition is always a string.
            if (SnmpType.Integer32 == snmpData.TypeCode)
            {
                var tmpObject = snmpData as Integer32;

                if (null == tmpObject)
                {
                    goto __ExitProcessing;
                }

                tmpString = tmpObject.ToInt32().ToString();
            }
            else if (SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString octetString = snmpData as OctetString;
                if (null == octetString)
                {
                    goto __ExitProcessing;
                }

                tmpString = octetString.ToString(Encoding.UTF8);
            }
            else
            {
                tmpString = snmpData.ToString();
            }

            string valueString = ReplaceString(tmpString);

            contextJToken["DevicePosition"] = valueString;

            retValue = true;
        __ExitProcessing:

            return retValue;
        }

        /// <summary>
        /// 料号
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="snmpData"></param>
        /// <returns></returns>
        private bool GetPartNumber(JToken contextJToken, ISnmpData snmpData)
        {
            bool retValue = false;

            if (null == contextJToken)
            {
                goto __ExitProcessing;
            }

            if (null == snmpData)
            {
                goto __ExitProcessing;
            }

            string tmpString = null;

            if (SnmpType.OctetString == snmpData.TypeCode)
            {
                OctetString octetString = snmpData as OctetString;
                if (null == octetString)
                {
                    goto __ExitProcessing;
                }

                tmpString = octetString.ToString(Encoding.UTF8);
            }
            else
            {
                tmpString = snmpData.ToString();
            }

            string valueString = ReplaceString(tmpString);

            contextJToken["PartNumber"] = valueString;

            retValue = true;
        __ExitProcessing:

            return retValue;
        }

        /// <summary>
        /// Cache of OID-to-handler entries. GetObjectIdentifierDictionary creates and fills it on
        /// first use, and it is kept for the life of this object.
        /// </summary>
        private Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>> __ObjectIdentifierDictionary = null;

        /// <summary>
        /// Creates the table lazily and fills it only while it is empty, so the ten entries are
        /// added once per object. Each key is a direct child of the walked root and maps to the
        /// handler that writes one property.
        /// </summary>
        private Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>> GetObjectIdentifierDictionary()
        {
            if (null == __ObjectIdentifierDictionary)
            {
                __ObjectIdentifierDictionary = new Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>>();
            }

            if (__ObjectIdentifierDictionary.Count < 1)
            {
                string oidString1 = "1.3.6.1.4.1.99619.4.1.1";
                ObjectIdentifier oid1 = new ObjectIdentifier(oidString1);

                string oidString2 = "1.3.6.1.4.1.99619.4.1.2";
                ObjectIdentifier oid2 = new ObjectIdentifier(oidString2);

                string oidString3 = "1.3.6.1.4.1.99619.4.1.3";
                ObjectIdentifier oid3 = new ObjectIdentifier(oidString3);

                string oidString4 = "1.3.6.1.4.1.99619.4.1.4";
                ObjectIdentifier oid4 = new ObjectIdentifier(oidString4);

                string oidString5 = "1.3.6.1.4.1.99619.4.1.5";
                ObjectIdentifier oid5 = new ObjectIdentifier(oidString5);

                string oidString6 = "1.3.6.1.4.1.99619.4.1.6";
                ObjectIdentifier oid6 = new ObjectIdentifier(oidString6);

                string oidString7 = "1.3.6.1.4.1.99619.4.1.7";
                ObjectIdentifier oid7 = new ObjectIdentifier(oidString7);

                string oidString8 = "1.3.6.1.4.1.99619.4.1.8";
                ObjectIdentifier oid8 = new ObjectIdentifier(oidString8);

                string oidString9 = "1.3.6.1.4.1.99619.4.1.9";
                ObjectIdentifier oid9 = new ObjectIdentifier(oidString9);

                string oidString10 = "1.3.6.1.4.1.99619.4.1.10";
                ObjectIdentifier oid10 = new ObjectIdentifier(oidString10);

                // Keys must be distinct, because Dictionary.Add throws on a duplicate; a new
                // handler needs its own OID.
                __ObjectIdentifierDictionary.Add(oid1, GetDeviceName);
                __ObjectIdentifierDictionary.Add(oid2, GetDeviceType);
                __ObjectIdentifierDictionary.Add(oid3, GetHardwareVersion);
                __ObjectIdentifierDictionary.Add(oid4, GetSoftwareVersion);
                __ObjectIdentifierDictionary.Add(oid5, GetSoftwareBuildTime);
                __ObjectIdentifierDictionary.Add(oid6, GetSerialNumber);
                __ObjectIdentifierDictionary.Add(oid7, GetRunningTime);
                __ObjectIdentifierDictionary.Add(oid8, GetSystemTime);
                __ObjectIdentifierDictionary.Add(oid9, GetDevicePosition);
                __ObjectIdentifierDictionary.Add(oid10, GetPartNumber);
            }

            return __ObjectIdentifierDictionary;
        }

        /// <summary>
        /// 解包Variable
        /// </summary>
        /// <param name="contextJToken"></param>
        /// <param name="variable"></param>
        /// <returns></returns>
        private bool UnpackVariable(JToken contextJToken, Variable variable)
        {
            bool retValue = false;

            if (null == contextJToken)
            {
                goto __ExitProcessing;
            }

            // The variable is logged before its null check, so a null one still produces a
            // Variable: NULL line.
            PrintVariable(variable);

            if (null == variable)
            {
                goto __ExitProcessing;
            }

            // The count check below only fails if the table could not be filled; in that case
            // every variable is rejected.
            var oidDictionary = GetObjectIdentifierDictionary();
            if (null == oidDictionary)
            {
                goto __ExitProcessing;
            }

            if (oidDictionary.Count < 1)
            {
                goto __ExitProcessing;
            }

            ObjectIdentifier objectIdentifier = variable.Id;

            if (null == objectIdentifier)
            {
                goto __ExitProcessing;
            }

            ISnmpData snmpData = variable.Data;
            if (null == snmpData)
            {
                goto __ExitProcessing;
            }

            // Only an exact OID match is handled. A variable whose Id is not one of the ten keys
            // leaves retValue false, which the list unpacker treats as failure.
            if (oidDictionary.ContainsKey(objectIdentifier))
            {
                var func = oidDictionary[objectIdentifier];

                if (null != func)
                {
                    retValue = func(contextJToken, snmpData);
                }
            }

        __ExitProcessing:

            return retValue;
        }

        /// <summary>
        /// 解包VariableList
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private JToken UnpackVariableList(IList<Variable> param)
        {
            // Builds one JObject and passes it to UnpackVariable for each variable in list order,
            // so the handlers accumulate their properties in it. If two variables map to the same
            // key, the later one overwrites the earlier. Null or empty input gives null.
            JToken retValue = null;

            if (null == param)
            {
                goto __ExitProcessing;
            }

            if (param.Count < 1)
            {
                goto __ExitProcessing;
            }

            var enumSource = param.GetEnumerator();

            // The object is only created once the list is known to be non-empty, so an empty walk
            // never yields an empty object.
            retValue = new JObject();

            while (enumSource.MoveNext())
            {
                var currentVariable = enumSource.Current;
                bool isSuccess = UnpackVariable(retValue, currentVariable);
                // The first failing variable discards everything collected so far and stops the
                // loop, so callers get null rather than a partial object.
                if (false == isSuccess)
                {
                    retValue = null;
                    break;
                }
            }

        __ExitProcessing:

            return retValue;
        }

        /// <summary>
        /// One static NLog logger, named after this class and shared by all instances.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    }
}
