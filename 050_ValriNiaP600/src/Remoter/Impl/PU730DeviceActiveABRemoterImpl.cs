/*
 * Reads a device's activation details over SNMP v2 and returns them as one JSON object. GetStatus
 * starts a task instance, adding a page unless ShowUI is false, and takes the task's lock. It then
 * bulk-walks one subtree on the device and hands the collected variables to UnpackVariableList.
 * That method runs each variable through UnpackVariable, which looks up a per-identifier handler
 * in a lazily filled dictionary; each handler writes one property into the shared JObject. The
 * task is marked Stop on success, and Error when the address cannot be parsed or the walk throws
 * or returns nothing.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Text;

using TorvoLin.P600.DCP;
using TorvoLin.Common.TATK;

using System.Web;
using System.Xml.Serialization;
using System.Net.Sockets;
using ICSharpCode.SharpZipLib.Zip;
using Renci.SshNet;
using System.Windows.Forms;
using System.Xml.Xsl;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Marked obsolete, so code compiled against it gets a warning. Unlike the other remoters in
    /// this namespace, it has no AppService attribute and does the SNMP work itself instead of
    /// delegating.
    /// </summary>
    [Obsolete]
    public class PU730DeviceActiveABRemoterImpl
        : IPU730DeviceActiveABRemoter
    {
        /// <summary>
        /// Expects param to hold a non-empty IPAddress string and an optional boolean ShowUI, which
        /// defaults to true. It returns null for missing input or any failure, and otherwise the
        /// JObject built by UnpackVariableList. The do/while(false) blocks let each check exit with
        /// break straight to the closing log and return.
        /// </summary>
        public JToken GetStatus(JToken param)
        {
            log.Debug("获取设备激活状态...");

            JToken statusJToken = null;

            do
            {
                if (param == null) break;

                string ipAddress = param.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddress)) break;

                bool showUI = true;
                // Only a JValue under ShowUI is read, so an absent key or a non-value token keeps
                // the default of true.
                if (param["ShowUI"] is JValue jValue) showUI = jValue.Value<bool>();

                // Workers are attached before Run is called. The UI worker and its page factory
                // are added only when showUI is true.
                ITTInstance taskInstance = new TTInstanceImpl();
                if (showUI)
                {
                    ITTUIWorker uiWorker = new TTUIWorkerImpl();
                    uiWorker.OnCreateUI = () => new DeviceActiveATaskPage();
                    taskInstance.AddObject(uiWorker);
                }

                ITTMainWorker mainWorker = new TTMainWorkerImpl();
                taskInstance.AddObject(mainWorker);

                taskInstance.Run();

                object taskLock = TTLockHelper.GetTaskLock(taskInstance);

                // When no lock object comes back, the task that was just started is shut down and
                // the method returns null without contacting the device.
                if (taskLock == null)
                {
                    taskInstance.Shutdown();
                    break;
                }

                // Parsing, the SNMP walk and every task status update all happen while this lock
                // is held.
                lock (taskLock)
                {
                    // Starts as true so that any early break inside the inner loop ends with the
                    // task marked Error.
                    bool isTaskError = true;

                    do
                    {
                        IPAddress ipAddressEx = null;
                        try
                        {
                            ipAddressEx = IPAddress.Parse(ipAddress);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", ipAddress);
                            break;
                        }

                        // This is the root of the walked subtree; the leaves below it that have
                        // handlers are registered in GetObjectIdentifierDictionary.
                        string identifierString = $"1.3.6.1.4.1.99619.4.6.6";
                        ObjectIdentifier objectIdentifier = new ObjectIdentifier(identifierString);

                        List<Variable> variableList = new List<Variable>();
                        int responseCode = 0;
                        try
                        {
                            // Runs an SNMP v2 GetBulk walk against the standard agent port 161
                            // using the shown community string, a 3000 ms timeout and 4
                            // repetitions per request. Only variables inside the root subtree are
                            // collected into variableList, and only that list is used afterwards.
                            responseCode = Messenger.BulkWalk(
                                VersionCode.V2,
                                new IPEndPoint(ipAddressEx, 161),
                                new OctetString("sytavik"),
                                null,
                                objectIdentifier,
                                variableList,
                                3000,
                                4,
                                WalkMode.WithinSubtree,
                                null,
                                null);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "设备状态获取失败");
                            break;
                        }

                        // A walk that returns no variables counts as a task error.
                        if (variableList.Count < 1) break;

                        // Cleared before unpacking, so the trailing Error update runs only for
                        // parse, walk or empty-result failures; a null from UnpackVariableList
                        // breaks out without any status update.
                        isTaskError = false;

                        statusJToken = this.UnpackVariableList(variableList);
                        if (statusJToken == null) break;

                        // Stop is the only status set on the success path. Once isTaskError is
                        // false, the trailing Error line no longer touches taskInstance.
                        taskInstance.UpdateStatus("Stop");
                        taskInstance = null;


                        break;

                    } while (false);

                    if (isTaskError) taskInstance.UpdateStatus("Error");
                }

            } while (false);

            log.Debug("获取完成");

            return statusJToken;
        }

        #region IdentifierDictionary
        /// <summary>
        /// Caches a mapping from each handled identifier to the handler that writes its value into
        /// the result. GetObjectIdentifierDictionary creates and fills it on first use, and later
        /// calls on the same instance reuse it.
        /// </summary>
        private Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>> __ObjectIdentifierDictionary;
        private static NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Logs a variable at debug level as its identifier plus the raw encoded bytes of its data
        /// in lowercase hex. An Integer32 of 5, for example, logs [02, 01, 05]. A null variable,
        /// identifier or data is written as NULL.
        /// </summary>
        private void PrintVariable(Variable param)
        {
            StringBuilder logBuilder = new StringBuilder("Variable: ");

            do
            {
                if (param == null)
                {
                    logBuilder.Append("NULL");

                    break;
                }

                logBuilder.Append("{ObjectIdentifier: ");

                ObjectIdentifier identifier = param.Id;

                if (identifier == null)
                {
                    logBuilder.Append("NULL");
                }
                else
                {
                    logBuilder.Append($"{identifier}");
                }

                logBuilder.Append(", SnmpData: ");

                ISnmpData snmpData = param.Data;

                if (snmpData == null)
                {
                    logBuilder.Append("NULL");
                }
                else
                {
                    logBuilder.Append("[");

                    byte[] bytes = snmpData.ToBytes();

                    if (bytes != null)
                    {
                        int count = bytes.Length;
                        if (count > 0)
                        {
                            StringBuilder byteBuilder = new StringBuilder();
                            for (int i = 0; i < count; i += 1)
                            {
                                byte b = bytes[i];
                                // Puts a separator before every byte except the first, so a single
                                // byte prints with no comma.
                                if (byteBuilder.Length > 0) byteBuilder.Append(", ");
                                string byteString = $"{b:x2}";
                                byteBuilder.Append(byteString);
                            }
                            logBuilder.Append(byteBuilder.ToString());
                        }
                    }

                    logBuilder.Append("]");
                }

                logBuilder.Append("}");

            } while (false);

            log.Debug(logBuilder.ToString());
        }

        /// <summary>
        /// Stores Status as text. An OctetString is decoded as UTF-8 and any other type uses its
        /// ToString. It returns false only for a null argument or a failed cast.
        /// </summary>
        private bool GetActiveStatus(JToken contextJToken, ISnmpData snmpData)
        {
            bool isSucceed = false;

            do
            {
                if (contextJToken == null) break;
                if (snmpData == null) break;

                string activeStatus = null;

                if (snmpData.TypeCode == SnmpType.OctetString)
                {
                    var octetString = snmpData as OctetString;

                    if (octetString == null) break;

                    activeStatus = octetString.ToString(Encoding.UTF8);
                }
                else
                {
                    activeStatus = snmpData.ToString();
                }

                contextJToken["Status"] = activeStatus;
                isSucceed = true;
            } while (false);

            return isSucceed;
        }

        /// <summary>
        /// Treats the value as seconds since the Unix epoch in UTC, converts it to local time and
        /// stores DateTime.ToBinary, which packs the Kind together with the ticks, so readers need
        /// DateTime.FromBinary. For example, 3600 becomes one hour after the epoch, shifted into
        /// the local zone. Types other than Integer32 and TimeTicks return false without writing
        /// anything.
        /// </summary>
        private bool GetActiveTime(JToken contextJToken, ISnmpData snmpData)
        {
            bool isSucceed = false;

            do
            {
                if (contextJToken == null) break;
                if (snmpData == null) break;

                long activeTime = 0;

                var snmpType = snmpData.TypeCode;
                if (snmpType == SnmpType.Integer32)
                {
                    var int32 = snmpData as Integer32;
                    if (int32 == null) break;

                    int second = int32.ToInt32();

                    // AddSeconds takes a double, so the integer is widened first; the full Int32
                    // range converts exactly.
                    double secondValue = Convert.ToDouble(second);

                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    activeTime = dt.AddSeconds(secondValue).ToLocalTime().ToBinary();
                }
                else if (snmpType == SnmpType.TimeTicks)
                {
                    var timeTicks = snmpData as TimeTicks;

                    if (timeTicks == null) break;

                    // The raw TimeTicks value goes to AddSeconds as a count of whole seconds, the
                    // same way as the Integer32 branch.
                    uint seconds = timeTicks.ToUInt32();

                    double secondsValue = Convert.ToDouble(seconds);

                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    activeTime = dt.AddSeconds(secondsValue).ToLocalTime().ToBinary();
                }
                else
                {
                    break;
                }

                isSucceed = true;

                contextJToken["ActiveTime"] = activeTime;

            } while (false);

            return isSucceed;
        }

        /// <summary>
        /// Applies the same epoch-to-local conversion as GetActiveTime, but stores the encoded
        /// value under ExpirationTime.
        /// </summary>
        private bool GetExpirationTime(JToken contextJToken, ISnmpData snmpData)
        {
            bool isSucceed = false;

            do
            {
                if (contextJToken == null) break;
                if (snmpData == null) break;

                long expirationTime = 0;

                var snmpType = snmpData.TypeCode;
                if (snmpType == SnmpType.Integer32)
                {
                    var int32 = snmpData as Integer32;
                    if (int32 == null) break;

                    int second = int32.ToInt32();

                    double secondValue = Convert.ToDouble(second);

                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    expirationTime = dt.AddSeconds(secondValue).ToLocalTime().ToBinary();
                }
                else if (snmpType == SnmpType.TimeTicks)
                {
                    var timeTicks = snmpData as TimeTicks;

                    if (timeTicks == null) break;

                    uint seconds = timeTicks.ToUInt32();

                    double secondsValue = Convert.ToDouble(seconds);

                    DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    expirationTime = dt.AddSeconds(secondsValue).ToLocalTime().ToBinary();
                }
                else
                {
                    break;
                }

                isSucceed = true;

                contextJToken["ExpirationTime"] = expirationTime;

            } while (false);

            return isSucceed;
        }

        /// <summary>
        /// Stores a duration rather than a point in time: the seconds become TimeSpan ticks at ten
        /// million per second, so 90 gives 900,000,000. Unsupported types write nothing.
        /// </summary>
        private JToken GetRemainingTime(JToken contextJToken, ISnmpData snmpData)
        {
            bool isSucceed = false;

            do
            {
                if (contextJToken == null) break;
                if (snmpData == null) break;

                long remainingTime = 0;

                var snmpType = snmpData.TypeCode;
                if (snmpType == SnmpType.Integer32)
                {
                    var int32 = snmpData as Integer32;
                    if (int32 == null) break;

                    int second = int32.ToInt32();

                    double secondValue = Convert.ToDouble(second);

                    remainingTime = TimeSpan.FromSeconds(secondValue).Ticks;
                }
                else if (snmpType == SnmpType.TimeTicks)
                {
                    var timeTicks = snmpData as TimeTicks;

                    if (timeTicks == null) break;

                    uint seconds = timeTicks.ToUInt32();

                    double secondsValue = Convert.ToDouble(seconds);

                    remainingTime = TimeSpan.FromSeconds(secondsValue).Ticks;
                }
                else
                {
                    break;
                }

                isSucceed = true;

                contextJToken["RemainingTime"] = remainingTime;

            } while (false);

            return isSucceed;
        }

        /// <summary>
        /// Creates the cache on the first call and refills it whenever it is empty. Three
        /// identifiers under the walked root are mapped to the status, activation-time and
        /// expiration-time handlers. The lookup in UnpackVariable relies on ObjectIdentifier value
        /// equality, not on reference identity.
        /// </summary>
        private Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>> GetObjectIdentifierDictionary()
        {
            if (__ObjectIdentifierDictionary == null)
            {
                __ObjectIdentifierDictionary = new Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, bool>>();
            }

            if (__ObjectIdentifierDictionary.Count < 1)
            {
                string activeStatusIdentifierString = $"1.3.6.1.4.1.99619.4.6.6.1";
                ObjectIdentifier activeStatusIdentifier = new ObjectIdentifier(activeStatusIdentifierString);

                string activeTimeIdentifierString = $"1.3.6.1.4.1.99619.4.6.6.2";
                ObjectIdentifier activeTimeIdentifier = new ObjectIdentifier(activeTimeIdentifierString);

                string expirationTimeIdentifierString = $"1.3.6.1.4.1.99619.4.6.6.3";
                ObjectIdentifier expirationTimeIdentifier = new ObjectIdentifier(expirationTimeIdentifierString);

                string remainingTimeIdentifierString = $"1.3.6.1.4.1.99619.4.6.6.4";
                ObjectIdentifier remainingTimeIdentifier = new ObjectIdentifier(remainingTimeIdentifierString);

                // Dictionary.Add throws on a duplicate key; the fill runs only when Count is zero,
                // which keeps each identifier from being added twice.
                __ObjectIdentifierDictionary.Add(activeStatusIdentifier, this.GetActiveStatus);
                __ObjectIdentifierDictionary.Add(activeTimeIdentifier, this.GetActiveTime);
                __ObjectIdentifierDictionary.Add(expirationTimeIdentifier, this.GetExpirationTime);
            }

            return __ObjectIdentifierDictionary;
        }
        #endregion

        /// <summary>
        /// Logs the variable first, even when it is null, then passes its data to the handler
        /// registered for its identifier. It returns false when anything is null or the identifier
        /// has no handler, and otherwise returns the handler's own result.
        /// </summary>
        private bool UnpackVariable(JToken contextJToken, Variable variable)
        {
            bool isSucceed = false;

            do
            {
                if (contextJToken == null) break;

                this.PrintVariable(variable);

                if (variable == null) break;

                var identifierDictionary = this.GetObjectIdentifierDictionary();
                if (identifierDictionary == null) break;

                if (identifierDictionary.Count < 1) break;

                ObjectIdentifier identifier = variable.Id;
                if (identifier == null) break;

                ISnmpData snmpData = variable.Data;

                if (snmpData == null) break;

                if (identifierDictionary.ContainsKey(identifier))
                {
                    var dataFunc = identifierDictionary[identifier];
                    if (dataFunc != null)
                    {
                        isSucceed = dataFunc(contextJToken, snmpData);
                    }
                }
            } while (false);

            return isSucceed;
        }

        /// <summary>
        /// Builds one JObject that all handlers write into. A single variable that fails to unpack,
        /// including one whose identifier has no handler, discards the partial object and returns
        /// null, and a null or empty list also gives null. For example, a walk that yields only .1,
        /// .2 and .3 gives an object with Status, ActiveTime and ExpirationTime.
        /// </summary>
        private JToken UnpackVariableList(IList<Variable> param)
        {
            JToken contextJToken = null;

            do
            {
                if (param == null) break;

                int count = param.Count;
                if (count < 1) break;

                contextJToken = new JObject();

                foreach (var variable in param)
                {
                    var isSucceed = this.UnpackVariable(contextJToken, variable);

                    if (!isSucceed)
                    {
                        contextJToken = null;
                        break;
                    }
                }
            } while (false);

            return contextJToken;
        }
    }
}
