/*
 * Reads a network device's activation state over SNMP and returns it as JSON. GetStatus takes an
 * IP address and an optional ShowUI flag from the JSON parameter, starts a task instance with a
 * main worker and, optionally, a UI page. While holding the lock that TTLockHelper returns for
 * that instance, it bulk-walks one OID subtree. The returned variables are unpacked into a
 * JObject: each variable's OID is looked up in a lazily filled dictionary of handlers, and each
 * handler writes one property (Status, ActiveTime or ExpirationTime). A variable that cannot be
 * unpacked discards the whole result, so callers get either a complete object or null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;

using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using NLog;

using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Implements ICI610DeviceActiveABRemoter with one public query, GetStatus. The attribute marks
    /// the whole class as obsolete, so the compiler warns at every place that uses it.
    /// </summary>
    [Obsolete]
    public class CI610DeviceActiveABRemoterImpl : ICI610DeviceActiveABRemoter
    {
        #region === Static Member define ===

        private static Logger log = LogManager.GetCurrentClassLogger();

        #endregion

        #region === Public Methods definition ===

        /// <summary>
        /// Returns null on every failure path, which covers a null parameter, a missing address, a
        /// missing lock, an invalid address, a walk error, an empty walk and an unpack failure.
        /// Otherwise it returns the JObject built by UnpackVariableList.
        /// </summary>
        public JToken GetStatus(JToken param)
        {
            log.Debug("获取设备激活状态...");
            JToken result = null;

            #region === 设备激活状态数据获取 ===

            // The do/while(false) block runs once. Each break acts as an early exit to the log
            // line and the return, so result stays null.
            do
            {
                if (param == null) { break; }

                #region === 参数获取 ===

                // 1. "IPAddress" token:
                string IPAddress = param.Value<string>("IPAddress");
                // A missing or empty address exits before any task instance is created, so nothing
                // needs to be shut down.
                if (string.IsNullOrEmpty(IPAddress)) { break; }
                // 2. "ShowUI" token:
                bool showUI = true;
                // ShowUI defaults to true and is read only when the token is a JValue. Any other
                // token shape, such as an object, leaves the default in place.
                JValue tnShowUI = param["ShowUI"] as JValue;
                if (tnShowUI != null)
                {
                    showUI = tnShowUI.Value<bool>();
                }

                #endregion

                #region === 定义 ===

                // With showUI the UI worker is added before the main worker. Without it, only the
                // main worker is added.
                ITTInstance tkInst = new TTInstanceImpl();
                if (showUI)
                {
                    ITTUIWorker tkUIWorker = new TTUIWorkerImpl();
                    tkUIWorker.OnCreateUI = () =>
                    {
                        var page = new DeviceActiveATaskPage();
                        return page;
                    };
                    tkInst.AddObject(tkUIWorker);
                }
                ITTMainWorker tkMainWorker = new TTMainWorkerImpl();
                tkInst.AddObject(tkMainWorker);

                #endregion

                // The instance is run before its lock is requested. If no lock object comes back,
                // the running instance is shut down here, because the code below never calls
                // Shutdown.
                tkInst.Run();
                object lck_inst = TTLockHelper.GetTaskLock(tkInst);
                if (lck_inst == null) { tkInst.Shutdown(); break; }

                // The address parsing, walk, unpacking and status updates all happen while this
                // lock is held. Any other code that locks the same object waits until this block
                // ends.
                lock (lck_inst)
                {
                    // Starts as true, so every exit before a non-empty walk result leaves it set,
                    // and the task is then marked "Error".
                    bool workFlag = true;
                    do
                    {
                        #region === 执行Snmp Walk ===
                        System.Net.IPAddress ipAddress = null;
                        try
                        {
                            // IPAddress.Parse throws on malformed text. The exception is caught
                            // and logged, and the break leaves workFlag true, which leads to the
                            // "Error" status.
                            ipAddress = System.Net.IPAddress.Parse(IPAddress);
                        }
                        catch (Exception exp)
                        {
                            log.Error(exp, "远程设备的IP地址不合法: IPAddress: {0}", IPAddress);
                            break;
                        }

                        // This is the root of the walk. The handler OIDs in
                        // GetObjectIdentifierDictionary are children of this prefix.
                        string oidPrefix = @"1.3.6.1.4.1.99619.3.6.6";
                        var prefix = new ObjectIdentifier(oidPrefix);
                        var results = new List<Variable>();

                        /* + VersionCode: the protocol version (v2c for bulk walk).
                         * + new IPEndPoint(ip, 161) is the agent address.
                         * + new OctetString(...) is the community.
                         * + prefix is the OID, the object identifier.
                         * + results is the variable bindings.
                         * + millisecondsTimeout is the times out (milliseconds). 
                         * + maximun repetition.
                         * + mode, privacy and report.
                         * Returns:
                         *   count: 成功返回的个数。
                         */
                        int walkResult = 0;
                        try
                        {
                            // The call uses SNMP v2c bulk walk against UDP port 161, with a 3000
                            // ms timeout and at most 4 repetitions per request. WithinSubtree
                            // stops once the returned OIDs leave the prefix. The returned count is
                            // not used, and emptiness is judged from results instead.
                            walkResult = Messenger.BulkWalk(VersionCode.V2,
                                new IPEndPoint(ipAddress, 161), new OctetString("sytavik"),
                                null, prefix, results, 3000, 4, WalkMode.WithinSubtree, null, null);
                        }
                        catch (Exception exp)
                        {
                            log.Error(exp, "设备状态获取失败");
                            break;
                        }

                        #endregion

                        #region === 返回内容解析 ===

                        // 2019-09-09
                        // Lextm.SharpSnmpLib 版本v12.5.4 可以返回 count == 0 的结果
                        if (results.Count < 1) { break; }
                        // Cleared before unpacking, so an unpack failure at the next step exits
                        // with the status updated to neither "Stop" nor "Error".
                        workFlag = false;

                        result = UnpackVariableList(results);
                        if (result == null) { break; }

                        // "Stop" is set only after a non-null result has been built.
                        tkInst.UpdateStatus("Stop");

                        #endregion

                    } while (false);

                    if (workFlag)
                    {
                        tkInst.UpdateStatus("Error");
                    }

                } // lock
            } while (false);

            #endregion

            // Logged on every path, including the early exits.
            log.Debug("获取完成");
            return result;
        }

        #endregion


        #region === Private Methods definition ===

        /// <summary>
        /// Writes one variable to the debug log as its OID plus the bytes from ToBytes in lowercase
        /// hex. For example, bytes 0x04 and 0x1F appear as "Variable: {ObjectIdentifier: ...,
        /// SnmpData: [04, 1f]}", a null variable appears as "Variable: NULL", and a null Id or null
        /// Data appears as "NULL" in its place.
        /// </summary>
        private void PrintVariable(Variable param)
        {
            var sb = new StringBuilder("Variable: ");
            do
            {
                if (param == null) { sb.Append("NULL"); break; }

                sb.Append("{ObjectIdentifier: ");
                {
                    var objectIdentifier = param.Id;
                    if (objectIdentifier == null)
                    {
                        sb.Append("NULL");
                    }
                    else
                    {
                        sb.Append(objectIdentifier.ToString());
                    }
                }

                sb.Append(", SnmpData: ");
                {
                    var snmpData = param.Data;
                    if (snmpData == null)
                    {
                        sb.Append("NULL");
                    }
                    else
                    {
                        sb.Append("[");
                        {
                            var snmpDataBytes = snmpData.ToBytes();
                            if (snmpDataBytes != null)
                            {
                                int maxCount = snmpDataBytes.Length;
                                if (maxCount > 0)
                                {
                                    var sbBytes = new StringBuilder();
                                    // A separator is added only before the second and later bytes,
                                    // so a single byte prints as "[0a]" and an empty array prints
                                    // as "[]".
                                    for (int intIndex = 0; intIndex < maxCount; intIndex++)
                                    {
                                        byte btChar = snmpDataBytes[intIndex];
                                        if (sbBytes.Length > 0)
                                        {
                                            sbBytes.Append(", ");
                                        }
                                        var strBytes = string.Format("{0:x2}", btChar);
                                        sbBytes.Append(strBytes);
                                    }
                                    sb.Append(sbBytes.ToString());
                                }
                            }
                        }
                        sb.Append("]");
                    }
                }

                sb.Append("}");

            } while (false);

            log.Debug(sb.ToString());
        }

        /// <summary>
        /// Handler for the status OID, writing contextJToken["Status"]. It returns false only for
        /// null inputs or a failed cast, and a false return makes UnpackVariableList drop the whole
        /// result.
        /// </summary>
        private bool GetActiveStatus(JToken contextJToken, ISnmpData snmpData)
        {
            bool res = false;
            do
            {
                if (contextJToken == null) { break; }
                if (snmpData == null) { break; }

                string strStatus = null;
                {
                    if (snmpData.TypeCode == SnmpType.OctetString)
                    {
                        OctetString octetStringStatus = snmpData as OctetString;
                        if (octetStringStatus == null) { break; }

                        // OctetString contents are decoded as UTF-8 text. Every other SNMP type
                        // falls back to the library's ToString form.
                        strStatus = octetStringStatus.ToString(Encoding.UTF8);
                    }
                    else
                    {
                        strStatus = snmpData.ToString();
                    }
                }

                contextJToken["Status"] = strStatus;
                res = true;

            } while (false);
            return res;
        }

        /// <summary>
        /// Handler for the activation-time OID. It accepts only Integer32 or TimeTicks, treats the
        /// number as seconds since the Unix epoch in UTC, converts that to local time and stores
        /// DateTime.ToBinary() as a long in "ActiveTime".
        /// </summary>
        private bool GetActiveTime(JToken contextJToken, ISnmpData snmpData)
        {
            bool res = false;
            do
            {
                if (contextJToken == null) { break; }
                if (snmpData == null) { break; }

                long intActiveTime = 0;
                {
                    SnmpType dataType = snmpData.TypeCode;
                    if (dataType == SnmpType.Integer32)
                    {
                        Integer32 activeTimeInt = snmpData as Integer32;
                        if (activeTimeInt == null) { break; }

                        int inActiveTime = activeTimeInt.ToInt32();
                        double dbActiveTime = Convert.ToDouble(inActiveTime);
                        var epochDatetime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); // 1970_01_01_00_00_00 epoch datetime
                        // Example: 86400 becomes 1970-01-02 00:00:00 UTC, shifted to the machine's
                        // local zone. ToBinary packs the ticks together with the Kind bits, so
                        // readers must use DateTime.FromBinary to recover the value rather than
                        // treating it as plain ticks.
                        intActiveTime = epochDatetime.AddSeconds(dbActiveTime).ToLocalTime().ToBinary();
                    }
                    else if (dataType == SnmpType.TimeTicks)
                    {
                        TimeTicks timeTicks = snmpData as TimeTicks;
                        if (timeTicks == null) { break; }

                        // The unsigned TimeTicks value goes through the same seconds-from-epoch
                        // conversion as the Integer32 branch.
                        var intTc = timeTicks.ToUInt32();
                        double dbTc = Convert.ToDouble(intTc);
                        var epochTimeNew = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); // 1970_01_01_00_00_00 epoch datetime
                        intActiveTime = epochTimeNew.AddSeconds(dbTc).ToLocalTime().ToBinary();
                    }
                    else
                    {
                        // Any other SNMP type fails the handler, and with it the whole unpacked
                        // result.
                        break;
                    }
                }

                res = true;
                contextJToken["ActiveTime"] = intActiveTime;

            } while (false);
            return res;
        }

        /// <summary>
        /// Same conversion and failure rules as GetActiveTime, but the value is written to
        /// "ExpirationTime".
        /// </summary>
        private bool GetExpirationTime(JToken contextJToken, ISnmpData snmpData)
        {
            bool res = false;
            do
            {
                if (contextJToken == null) { break; }
                if (snmpData == null) { break; }

                long intExpirationTime = 0;
                {
                    SnmpType dataType = snmpData.TypeCode;
                    if (dataType == SnmpType.Integer32)
                    {
                        Integer32 activeTimeInt = snmpData as Integer32;
                        if (activeTimeInt == null) { break; }

                        int inActiveTime = activeTimeInt.ToInt32();
                        double dbActiveTime = Convert.ToDouble(inActiveTime);
                        var epochDatetime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); // 1970_01_01_00_00_00 epoch datetime
                        intExpirationTime = epochDatetime.AddSeconds(dbActiveTime).ToLocalTime().ToBinary();
                    }
                    else if (dataType == SnmpType.TimeTicks)
                    {
                        TimeTicks timeTicks = snmpData as TimeTicks;
                        if (timeTicks == null) { break; }

                        var intTc = timeTicks.ToUInt32();
                        double dbTc = Convert.ToDouble(intTc);
                        var epochTimeNew = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc); // 1970_01_01_00_00_00 epoch datetime
                        intExpirationTime = epochTimeNew.AddSeconds(dbTc).ToLocalTime().ToBinary();
                    }
                    else
                    {
                        break;
                    }
                }

                res = true;
                contextJToken["ExpirationTime"] = intExpirationTime;

            } while (false);
            return res;
        }

        private JToken GetRemainingTime(JToken contextJToken, ISnmpData snmpData)
        {
            bool res = false;
            do
            {
                if (contextJToken == null) { break; }
                if (snmpData == null) { break; }

                long ticks = 0;
                {
                    SnmpType dataType = snmpData.TypeCode;
                    if (dataType == SnmpType.Integer32)
                    {
                        Integer32 activeTimeInt = snmpData as Integer32;
                        if (activeTimeInt == null) { break; }

                        int inActiveTime = activeTimeInt.ToInt32();
                        double dbActiveTime = Convert.ToDouble(inActiveTime);
                        ticks = TimeSpan.FromSeconds(dbActiveTime).Ticks;
                    }
                    else if (dataType == SnmpType.TimeTicks)
                    {
                        TimeTicks timeTicks = snmpData as TimeTicks;
                        if (timeTicks == null) { break; }

                        var intTc = timeTicks.ToUInt32();
                        double dbTc = Convert.ToDouble(intTc);
                        ticks = TimeSpan.FromSeconds(dbTc).Ticks;
                    }
                    else
                    {
                        break;
                    }
                }

                res = true;
                contextJToken["RemainingTime"] = ticks;

            } while (false);
            return res;
        }

        /// <summary>
        /// Builds the OID-to-handler map on first use and keeps it in an instance field. Lookups in
        /// UnpackVariable need the variable's Id to equal one of these keys exactly.
        /// </summary>
        private Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>> GetObjectIdentifierDictionary()
        {
            if (__ObjectIdentifierDictionary == null)
            {
                __ObjectIdentifierDictionary = new Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>>();
            }

            // Filling happens only while the map is empty, so repeated calls do not add the keys
            // again. A second Add with the same key would throw.
            if (__ObjectIdentifierDictionary.Count < 1)
            {
                var oidCi610DeviceActiveStatus = new ObjectIdentifier(@"1.3.6.1.4.1.99619.3.6.6.1");
                var oidCi610DeviceActiveTime = new ObjectIdentifier(@"1.3.6.1.4.1.99619.3.6.6.2");
                var oidCi610DeviceExpirationTime = new ObjectIdentifier(@"1.3.6.1.4.1.99619.3.6.6.3");
                var oidCi610DeviceRemainingTime = new ObjectIdentifier(@"1.3.6.1.4.1.99619.3.6.6.4");
                __ObjectIdentifierDictionary.Add(oidCi610DeviceActiveStatus, GetActiveStatus);
                __ObjectIdentifierDictionary.Add(oidCi610DeviceActiveTime, GetActiveTime);
                __ObjectIdentifierDictionary.Add(oidCi610DeviceExpirationTime, GetExpirationTime);
            }

            return __ObjectIdentifierDictionary;
        }

        /// <summary>
        /// Logs the variable, then dispatches it to the handler registered for its OID and returns
        /// that handler's answer. It returns false for a null context, a null variable, null Id or
        /// Data, or an OID with no handler.
        /// </summary>
        private bool UnpackVariable(JToken contextJToken, Variable variable)
        {
            bool res = false;

            do
            {
                if (contextJToken == null) { break; }

                // Logging runs before the null check, so a null entry in the walk still appears in
                // the debug log.
                PrintVariable(variable);
                if (variable == null) { break; }

                var dictKeyValue = GetObjectIdentifierDictionary();
                if (dictKeyValue == null) { break; }
                if (dictKeyValue.Count < 1) { break; }

                var objectIdentifier = variable.Id;
                if (objectIdentifier == null) { break; }

                var snmpData = variable.Data;
                if (snmpData == null) { break; }

                #region === 快速索引 ===

                Func<JToken, ISnmpData, bool> delFunc;
                // An OID that is not a key leaves res false. Because of that, a walked variable
                // with an unmapped OID makes UnpackVariableList return null.
                if (dictKeyValue.ContainsKey(objectIdentifier))
                {
                    delFunc = dictKeyValue[objectIdentifier];
                    if (delFunc != null)
                    {
                        res = delFunc(contextJToken, snmpData);
                    }
                }
                #endregion

            } while (false);

            return res;
        }

        /// <summary>
        /// Creates one JObject and lets each variable's handler add its property to it. A null or
        /// empty list returns null.
        /// </summary>
        private JToken UnpackVariableList(IList<Variable> param)
        {
            JToken result = null;

            do
            {
                if (param == null) { break; }
                int count = param.Count;
                if (count < 1) { break; }

                result = new JObject();
                foreach (var each_param in param)
                {
                    var unpackFlag = UnpackVariable(result, each_param);
                    // The first variable that cannot be unpacked discards everything gathered so
                    // far. The caller then sees null and stops without setting "Stop".
                    if (!unpackFlag)
                    {
                        result = null;
                        break;
                    }
                }

            } while (false);

            return result;
        }

        #endregion

        #region === Private field ===

        /// <summary>
        /// Created and filled by GetObjectIdentifierDictionary. It stays null until the first
        /// variable is unpacked.
        /// </summary>
        private Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>> __ObjectIdentifierDictionary;

        #endregion
    }
}
