/*
 * Reads a device's detail record over SNMP and returns it as a JSON object. GetDeviceDetail takes
 * an IP address string, starts a TTInstance with a UI worker and a main worker, and bulk-walks one
 * OID subtree on port 161 while holding that instance's task lock. UnpackVariableList passes each
 * returned variable to UnpackVariable. UnpackVariable looks up the variable's Id in a lazily built
 * table that maps nine OIDs to field handlers, and each handler decodes its value into one named
 * property of a shared JObject. Decoding is all-or-nothing: one unknown Id, null variable or
 * failed handler discards the whole object, and the caller gets null. The instance status is set
 * to "Error" or "Stop" depending on whether the walk produced any variables.
 */
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nunycode;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// The handler table held in __ObjectIdentifierDictionary is an instance field, so each object
    /// of this class builds and keeps its own table rather than sharing one.
    /// </summary>
    [AppService(Name = "CI610DeviceDetailARemoter", Type = typeof(ICI610DeviceDetailARemoter))]
    public class CI610DeviceDetailARemoterImpl : ICI610DeviceDetailARemoter
    {
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();


        public JToken GetDeviceDetail(string param)
        {
            log.Debug("获取设备详情...");
            JToken retJToken = null;

            // The do/while(false) blocks act as single-exit scopes: each break jumps past the rest
            // of the block to the final debug log and return.
            do
            {
                if (string.IsNullOrEmpty(param))
                {
                    break;
                }

                // Both workers are registered on the instance before Run is called. The UI worker
                // gets a factory that returns a new ETHATaskPage each time it is invoked, not a
                // page object.
                ITTInstance ttInstance = new TTInstanceImpl();

                ITTUIWorker ttUIWorker = new TTUIWorkerImpl();
                Func<object> onCreateUI = () =>
                {
                    return new ETHATaskPage();
                };
                ttUIWorker.OnCreateUI = onCreateUI;
                ttInstance.AddObject(ttUIWorker);

                ITTMainWorker ttMainWorker = new TTMainWorkerImpl();
                ttInstance.AddObject(ttMainWorker);

                ttInstance.Run();

                // The lock object comes from TTLockHelper for this instance. When none is
                // returned, the instance is shut down and null is returned without any SNMP
                // traffic.
                var locker = TTLockHelper.GetTaskLock(ttInstance);
                if (locker == null)
                {
                    ttInstance.Shutdown();
                    break;
                }


                // The SNMP walk, the unpacking and the final UpdateStatus call all run while
                // holding this lock, so other code locking the same object waits until the status
                // has been set.
                lock (locker)
                {
                    // errorFlag starts true and is cleared only after the walk yields variables.
                    // It decides whether the status becomes "Error" or "Stop", regardless of
                    // whether unpacking later succeeds.
                    bool errorFlag = true;

                    do
                    {
                        IPAddress ipAddress = null;
                        try
                        {
                            // A malformed address throws, which is logged and turned into a break
                            // with errorFlag still true, so the status becomes "Error".
                            ipAddress = IPAddress.Parse(param);
                        }
                        catch (Exception exception)
                        {
                            log.Error(exception, "远程设备的IP地址不合法: IPAddress: {0}", param);
                            break;
                        }

                        // Root of the walked subtree; the nine handler keys in
                        // GetObjectIdentifierDictionary sit directly below it as .1 through .9.
                        string deviceName = "1.3.6.1.4.1.99619.3.1";
                        var requestMethod = new ObjectIdentifier(deviceName);

                        var variableList = new List<Variable>();
                        int rt = 0;
                        try
                        {
                            // Port 161 is the standard SNMP agent port. BulkWalk uses SNMP v2c
                            // with the community from SNMPSettings, no context name, a 3000 ms
                            // timeout and up to 9 repetitions per GetBulk request, appending
                            // results to variableList. WalkMode.WithinSubtree keeps the walk
                            // inside the root subtree.
                            var ipEndPoint = new IPEndPoint(ipAddress, 161);
                            rt = Messenger.BulkWalk(VersionCode.V2, ipEndPoint, new OctetString(SNMPSettings.Community), null,
                                requestMethod,
                                variableList, 3000, 9, WalkMode.WithinSubtree, null, null);
                        }
                        catch (Exception exception)
                        {
                            log.Error(exception, "设备详情获取失败");
                            break;
                        }

                        // An empty walk counts as a failure: it is logged, null is returned and
                        // the status is set to "Error".
                        if (variableList.Count < 1)
                        {
                            log.Error("设备详情获取失败3");
                            break;
                        }

                        // From here on the status will be "Stop", even if unpacking fails and null
                        // is returned.
                        errorFlag = false;
                        var variableListJToken = UnpackVariableList(variableList);
                        if (variableListJToken == null)
                        {
                            break;
                        }

                        // A deep clone is returned, so the "IPAddress" property is added to a copy
                        // rather than to the object built by UnpackVariableList.
                        retJToken = variableListJToken.DeepClone();
                        retJToken["IPAddress"] = param;
                    } while (false);

                    if (errorFlag)
                    {
                        ttInstance.UpdateStatus("Error");
                    }
                    else
                    {
                        ttInstance.UpdateStatus("Stop");
                    }
                } //============end lock
            } while (false);

            log.Debug("获取完成");
            return retJToken;
        }

        /// <summary>
        /// Debug-logs one variable as its Id followed by each byte from ToBytes() as two lowercase
        /// hex digits, e.g. bytes 4 and 255 give "[04, ff]". A null variable, Id or data is written
        /// as "NULL", and an empty byte array gives "[]".
        /// </summary>
        private void PrintVariable(Variable param)
        {
            var strBuilder = new StringBuilder("Variable: ");
            if (param == null)
            {
                strBuilder.Append("NULL");
            }
            else
            {
                strBuilder.Append("{ObjectIdentifier: ");
                var rrr = param.Id;
                if (rrr == null)
                {
                    strBuilder.Append("NULL");
                }
                else
                {
                    strBuilder.Append(rrr.ToString());
                }

                strBuilder.Append(", SnmpData: ");
                var d = param.Data;
                if (d == null)
                {
                    strBuilder.Append("NULL");
                }
                else
                {
                    strBuilder.Append("[");
                    var dBytes = d.ToBytes();
                    if (dBytes != null)
                    {
                        var dLen = dBytes.Length;
                        if (dLen > 0)
                        {
                            var kuuu = new StringBuilder();
                            for (var i = 0; i < dLen; i++)
                            {
                                var b = dBytes[i];
                                if (kuuu.Length > 0)
                                {
                                    kuuu.Append(", ");
                                }
                                var ookp = string.Format("{0:x2}", b);
                                kuuu.Append(ookp);
                            }

                            strBuilder.Append(kuuu.ToString());
                        }
                    }
                    strBuilder.Append("]");
                }

                strBuilder.Append("}");
            }

            log.Debug(strBuilder.ToString());
        }

        /// <summary>
        /// Removes newlines only when the string ends in "\n", and then removes every "\n" in it:
        /// "ab\ncd\n" becomes "abcd", while "ab\ncd" is returned unchanged. "\r" characters are
        /// kept, so "ab\r\n" becomes "ab\r". Null and empty input are returned as given.
        /// </summary>
        private string ReplaceString(string param)
        {
            string retString = param;
            do
            {
                if (string.IsNullOrEmpty(param))
                {
                    break;
                }

                if (param.EndsWith("\n"))
                {
                    retString = param.Replace("\n", null);
                }

            } while (false);

            return retString;
        }

        /// <summary>
        /// Handler for the .1 OID: writes the decoded text under "DeviceName" and returns true. It
        /// returns false only for a null target or null data, or when the type code says
        /// OctetString but the object is not one; a false result makes UnpackVariableList discard
        /// the whole result.
        /// </summary>
        private bool GetDeviceName(JToken contextJToken, ISnmpData snmpData)
        {
            var retFlag = false;

            do
            {
                if (contextJToken == null)
                {
                    break;
                }

                if (snmpData == null)
                {
                    break;
                }

                string originalName = null;
                // Octet strings are decoded as UTF-8 bytes; any other SNMP type falls back to its
                // ToString text.
                if (snmpData.TypeCode == SnmpType.OctetString)
                {
                    var octetString = snmpData as OctetString;
                    if (octetString == null)
                    {
                        break;
                    }

                    originalName = octetString.ToString(Encoding.UTF8);
                }
                else
                {
                    originalName = snmpData.ToString();
                }

                var unicode = originalName;

                do
                {
                    if (string.IsNullOrEmpty(originalName))
                    {
                        break;
                    }

                    // Only names starting with the case-sensitive prefix "xn--" are treated as
                    // Punycode, and then the whole string is converted; a name starting with
                    // "XN--" is kept as received.
                    if (!originalName.StartsWith("xn--"))
                    {
                        break;
                    }

                    unicode = Punycode.ToUnicode(originalName);
                } while (false);

                // Newline cleanup runs after the Punycode step, so it applies to the decoded text.
                var replacedName = ReplaceString(unicode);

                contextJToken["DeviceName"] = replacedName;
                retFlag = true;
            } while (false);

            return retFlag;
        }

        /// <summary>
        /// Handler for the .2 OID: uses the same text decoding and newline cleanup as GetDeviceName
        /// but without the Punycode step, and stores the result under "DeviceType".
        /// </summary>
        private bool GetDeviceType(JToken contextJToken, ISnmpData snmpData)
        {
            var retFlag = false;

            do
            {
                if (contextJToken == null)
                {
                    break;
                }

                if (snmpData == null)
                {
                    break;
                }

                string originalName = null;
                if (snmpData.TypeCode == SnmpType.OctetString)
                {
                    var octetString = snmpData as OctetString;
                    if (octetString == null)
                    {
                        break;
                    }

                    originalName = octetString.ToString(Encoding.UTF8);
                }
                else
                {
                    originalName = snmpData.ToString();
                }

                var replacedName = ReplaceString(originalName);

                contextJToken["DeviceType"] = replacedName;
                retFlag = true;
            } while (false);

            return retFlag;
        }

        /// <summary>
        /// Handler for the .3 OID, stored under "HardwareVersion"; the decoding rules and false
        /// cases match GetDeviceType.
        /// </summary>
        private bool GetHardwareVersion(JToken contextJToken, ISnmpData snmpData)
        {
            var retFlag = false;

            do
            {
                if (contextJToken == null)
                {
                    break;
                }

                if (snmpData == null)
                {
                    break;
                }

                string originalName = null;
                if (snmpData.TypeCode == SnmpType.OctetString)
                {
                    var octetString = snmpData as OctetString;
                    if (octetString == null)
                    {
                        break;
                    }

                    originalName = octetString.ToString(Encoding.UTF8);
                }
                else
                {
                    originalName = snmpData.ToString();
                }

                var replacedName = ReplaceString(originalName);

                contextJToken["HardwareVersion"] = replacedName;
                retFlag = true;
            } while (false);

            return retFlag;
        }

        /// <summary>
        /// Handler for the .4 OID, stored under "SoftwareVersion" with the same text decoding as
        /// GetDeviceType.
        /// </summary>
        private bool GetSoftwareVersion(JToken contextJToken, ISnmpData snmpData)
        {
            var retFlag = false;

            do
            {
                if (contextJToken == null)
                {
                    break;
                }

                if (snmpData == null)
                {
                    break;
                }

                string originalName = null;
                if (snmpData.TypeCode == SnmpType.OctetString)
                {
                    var octetString = snmpData as OctetString;
                    if (octetString == null)
                    {
                        break;
                    }

                    originalName = octetString.ToString(Encoding.UTF8);
                }
                else
                {
                    originalName = snmpData.ToString();
                }

                var replacedName = ReplaceString(originalName);

                contextJToken["SoftwareVersion"] = replacedName;
                retFlag = true;
            } while (false);

            return retFlag;
        }

        /// <summary>
        /// Handler for the .5 OID, stored under "SoftwareBuildTime" with the same text decoding as
        /// GetDeviceType.
        /// </summary>
        private bool GetSoftwareBuildTime(JToken contextJToken, ISnmpData snmpData)
        {
            var retFlag = false;

            do
            {
                if (contextJToken == null)
                {
                    break;
                }

                if (snmpData == null)
                {
                    break;
                }

                string originalName = null;
                if (snmpData.TypeCode == SnmpType.OctetString)
                {
                    var octetString = snmpData as OctetString;
                    if (octetString == null)
                    {
                        break;
                    }

                    originalName = octetString.ToString(Encoding.UTF8);
                }
                else
                {
                    originalName = snmpData.ToString();
                }

                var replacedName = ReplaceString(originalName);

                contextJToken["SoftwareBuildTime"] = replacedName;
                retFlag = true;
            } while (false);

            return retFlag;
        }

        /// <summary>
        /// Handler for the .6 OID, stored under "SerialNumber" with the same text decoding as
        /// GetDeviceType.
        /// </summary>
        private bool GetSerialNumber(JToken contextJToken, ISnmpData snmpData)
        {
            var retFlag = false;

            do
            {
                if (contextJToken == null)
                {
                    break;
                }

                if (snmpData == null)
                {
                    break;
                }

                string originalName = null;
                if (snmpData.TypeCode == SnmpType.OctetString)
                {
                    var octetString = snmpData as OctetString;
                    if (octetString == null)
                    {
                        break;
                    }

                    originalName = octetString.ToString(Encoding.UTF8);
                }
                else
                {
                    originalName = snmpData.ToString();
                }

                var replacedName = ReplaceString(originalName);

                contextJToken["SerialNumber"] = replacedName;
                retFlag = true;
            } while (false);

            return retFlag;
        }

        /// <summary>
        /// Handler for the .7 OID: accepts Integer32 or TimeTicks, reads the number as whole
        /// seconds and stores it under "RunningTime" as a .NET tick count in 100 ns units, so 3600
        /// becomes 36,000,000,000. Any other type is logged with its type code in hex and returns
        /// false, which voids the whole detail object.
        /// </summary>
        private bool GetRunningTime(JToken contextJToken, ISnmpData snmpData)
        {
            var retFlag = false;

            do
            {
                if (contextJToken == null)
                {
                    break;
                }

                if (snmpData == null)
                {
                    break;
                }

                long dateTimeTicks = 0;
                if (snmpData.TypeCode == SnmpType.Integer32)
                {
                    var integer32 = snmpData as Integer32;
                    if (integer32 == null)
                    {
                        break;
                    }

                    var originalName = integer32.ToInt32();
                    var d = Convert.ToDouble(originalName);

                    // Adding the seconds to the epoch and subtracting the epoch again leaves only
                    // the duration, so the epoch value itself does not change the result.
                    var utcTime = new DateTime(1970, 1, 1, 00, 00, 00, DateTimeKind.Utc);
                    var dateTmie = utcTime.AddSeconds(d);

                    dateTimeTicks = (dateTmie - utcTime).Ticks;
                }
                else if (snmpData.TypeCode == SnmpType.TimeTicks)
                {
                    var timeTicks = snmpData as TimeTicks;
                    if (timeTicks == null)
                    {
                        break;
                    }

                    // The TimeTicks value is read as unsigned, then converted from seconds to
                    // ticks in the same way as the Integer32 branch.
                    var originalName = timeTicks.ToUInt32();
                    var d = Convert.ToDouble(originalName);

                    var utcTime = new DateTime(1970, 1, 1, 00, 00, 00, DateTimeKind.Utc);
                    var dateTmie = utcTime.AddSeconds(d);

                    dateTimeTicks = (dateTmie - utcTime).Ticks;
                }
                else
                {
                    log.Error(string.Format("无法识别的SNMP响应数据类型: {0:x2}", (int)snmpData.TypeCode));
                    break;
                }

                contextJToken["RunningTime"] = dateTimeTicks;
                retFlag = true;
            } while (false);

            return retFlag;
        }

        /// <summary>
        /// Handler for the .8 OID: treats the number as seconds since the Unix epoch in UTC and
        /// converts that instant to this process's local time zone. It stores DateTime.ToBinary()
        /// under "SystemTime", so a reader must use DateTime.FromBinary to get a DateTime back; 0,
        /// for example, is the epoch expressed in local time. Unsupported types log their type code
        /// and return false.
        /// </summary>
        private bool GetSystemTime(JToken contextJToken, ISnmpData snmpData)
        {
            var retFlag = false;

            do
            {
                if (contextJToken == null)
                {
                    break;
                }

                if (snmpData == null)
                {
                    break;
                }

                long dateTimeBinary = 0;
                if (snmpData.TypeCode == SnmpType.Integer32)
                {
                    var integer32 = snmpData as Integer32;
                    if (integer32 == null)
                    {
                        break;
                    }

                    var originalName = integer32.ToInt32();
                    var d = Convert.ToDouble(originalName);

                    var utcTime = new DateTime(1970, 1, 1, 00, 00, 00, DateTimeKind.Utc);
                    var dateTmie = utcTime.AddSeconds(d);

                    // ToBinary on a Local-kind value records the Local kind in the encoded long,
                    // which plain Ticks would not.
                    dateTimeBinary = dateTmie.ToLocalTime().ToBinary();
                }
                else if (snmpData.TypeCode == SnmpType.TimeTicks)
                {
                    var timeTicks = snmpData as TimeTicks;
                    if (timeTicks == null)
                    {
                        break;
                    }

                    var originalName = timeTicks.ToUInt32();
                    var d = Convert.ToDouble(originalName);

                    var utcTime = new DateTime(1970, 1, 1, 00, 00, 00, DateTimeKind.Utc);
                    var dateTmie = utcTime.AddSeconds(d);

                    dateTimeBinary = dateTmie.ToLocalTime().ToBinary();
                }
                else
                {
                    log.Error(string.Format("无法识别的SNMP响应数据类型: {0:x2}", (int)snmpData.TypeCode));
                    break;
                }

                contextJToken["SystemTime"] = dateTimeBinary;
                retFlag = true;
            } while (false);

            return retFlag;
        }

        /// <summary>
        /// Handler for the .9 OID: stores a string under "DevicePosition", then passes it through
        /// ReplaceString. An Integer32 becomes decimal text (5 gives "5"), an OctetString is read
        /// as UTF-8 text, and any other type uses its ToString.
        /// </summary>
        private bool GetDevicePosition(JToken contextJToken, ISnmpData snmpData)
        {
            var retFlag = false;

            do
            {
                if (contextJToken == null)
                {
                    break;
                }

                if (snmpData == null)
                {
                    break;
                }

                string originalName = null;
                if (snmpData.TypeCode == SnmpType.Integer32)
                {
                    var integer32 = snmpData as Integer32;
                    if (integer32 == null)
                    {
                        break;
                    }

                    originalName = integer32.ToInt32().ToString();
                }
                else if (snmpData.TypeCode == SnmpType.OctetString)
                {
                    var octetString = snmpData as OctetString;
                    if (octetString == null)
                    {
                        break;
                    }

                    originalName = octetString.ToString(Encoding.UTF8);
                }
                else
                {
                    originalName = snmpData.ToString();
                }

                var replacedName = ReplaceString(originalName);

                contextJToken["DevicePosition"] = replacedName;
                retFlag = true;
            } while (false);

            return retFlag;
        }

        /// <summary>
        /// Lazily built map from the nine OIDs under the walked root to their handlers.
        /// UnpackVariable only finds a handler when a response Id equals one of these keys.
        /// </summary>
        private Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>> __ObjectIdentifierDictionary;
        private Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>> GetObjectIdentifierDictionary()
        {
            if (__ObjectIdentifierDictionary == null)
            {
                __ObjectIdentifierDictionary = new Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>>();
            }

            // The table is filled whenever it is empty, which builds it on first use.
            // Dictionary.Add throws on a duplicate key, so each OID must appear only once below.
            if (__ObjectIdentifierDictionary.Count < 1)
            {
                var s1 = "1.3.6.1.4.1.99619.3.1.1";
                var oi1 = new ObjectIdentifier(s1);

                var s2 = "1.3.6.1.4.1.99619.3.1.2";
                var oi2 = new ObjectIdentifier(s2);
                
                var s3 = "1.3.6.1.4.1.99619.3.1.3";
                var oi3 = new ObjectIdentifier(s3);

                var s4 = "1.3.6.1.4.1.99619.3.1.4";
                var oi4 = new ObjectIdentifier(s4);

                var s5 = "1.3.6.1.4.1.99619.3.1.5";
                var oi5 = new ObjectIdentifier(s5);

                var s6 = "1.3.6.1.4.1.99619.3.1.6";
                var oi6 = new ObjectIdentifier(s6);

                var s7 = "1.3.6.1.4.1.99619.3.1.7";
                var oi7 = new ObjectIdentifier(s7);
                
                var s8 = "1.3.6.1.4.1.99619.3.1.8";
                var oi8 = new ObjectIdentifier(s8);

                var s9 = "1.3.6.1.4.1.99619.3.1.9";
                var oi9 = new ObjectIdentifier(s9);

                __ObjectIdentifierDictionary.Add(oi1, GetDeviceName);
                __ObjectIdentifierDictionary.Add(oi2, GetDeviceType);
                __ObjectIdentifierDictionary.Add(oi3, GetHardwareVersion);
                __ObjectIdentifierDictionary.Add(oi4, GetSoftwareVersion);
                __ObjectIdentifierDictionary.Add(oi5, GetSoftwareBuildTime);
                __ObjectIdentifierDictionary.Add(oi6, GetSerialNumber);
                __ObjectIdentifierDictionary.Add(oi7, GetRunningTime);
                __ObjectIdentifierDictionary.Add(oi8, GetSystemTime);
                __ObjectIdentifierDictionary.Add(oi9, GetDevicePosition);
            }

            return __ObjectIdentifierDictionary;
        }

        /// <summary>
        /// Logs the variable, then dispatches on its Id to the matching handler and returns that
        /// handler's result. It returns false for a null variable, Id or data, and for any Id that
        /// is not exactly one of the nine keys. So a single extra or deeper OID in the walk makes
        /// the whole list fail.
        /// </summary>
        private bool UnpackVariable(JToken contextJToken, Variable variable)
        {
            var retFlag = false;

            do
            {
                if (contextJToken == null)
                {
                    break;
                }

                // Logging happens before the null check, so a null entry still appears in the log
                // as "Variable: NULL".
                PrintVariable(variable);

                if (variable == null)
                {
                    break;
                }

                var idDict = GetObjectIdentifierDictionary();
                if (idDict == null)
                {
                    break;
                }

                if (idDict.Count < 1)
                {
                    break;
                }

                var varId = variable.Id;
                if (varId == null)
                {
                    break;
                }

                var varData = variable.Data;
                if (varData == null)
                {
                    break;
                }

                if (idDict.ContainsKey(varId))
                {
                    var func = idDict[varId];
                    if (func != null)
                    {
                        retFlag = func.Invoke(contextJToken, varData);
                    }
                }
            } while (false);

            return retFlag;
        }

        /// <summary>
        /// Builds one JObject from all variables, each handler adding its own property. Null or
        /// empty input gives null, and the first variable that fails to unpack discards everything
        /// built so far and returns null. If an Id appears twice, the later value overwrites the
        /// earlier property.
        /// </summary>
        private JToken UnpackVariableList(IList<Variable> param)
        {
            JToken retJToken = null;

            do
            {
                if (param == null)
                {
                    break;
                }

                int c = param.Count;
                if (c < 1)
                {
                    break;
                }

                retJToken = new JObject();

                bool aaaa;
                foreach (var item in param)
                {
                    aaaa = UnpackVariable(retJToken, item);
                    if (!aaaa)
                    {
                        retJToken = null;
                        break;
                    }
                }
            } while (false);

            return retJToken;
        }
    }
}
