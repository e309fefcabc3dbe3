/*
 * Reads a remote device's activation state over SNMP and returns it as a JSON object. GetStatus
 * takes IPAddress and an optional ShowUI flag from its parameter, starts a task instance with a
 * main worker (and a page worker when UI is shown), and, holding that task's lock, bulk-walks one
 * OID subtree on port 161. The returned variables pass through UnpackVariableList and
 * UnpackVariable, which look each OID up in a lazily built handler dictionary. Each handler writes
 * one property (Status, ActiveTime or ExpirationTime) into a shared JObject. The task status is
 * then set to Stop on success, or to Error when the address, the walk or the result count fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Net;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Keeps no per-request state: the only instance field is the handler dictionary cache, which
    /// is filled once and reused across GetStatus calls.
    /// </summary>
    [Obsolete]
    public class PU620DeviceActiveABRemoterImpl : IPU620DeviceActiveABRemoter
    {
        /// <summary>
        /// Static logger shared by every instance of this class.
        /// </summary>
        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns null for a null parameter, a missing or empty IPAddress, no task lock, an
        /// invalid address, a failed or empty walk, or any variable that cannot be unpacked.
        /// Otherwise it returns a JObject holding the unpacked properties.
        /// </summary>
        public JToken GetStatus(JToken param)
        {
            log.Debug("获取设备激活状态...");
            JToken jTokenResult = null;
            do
            {
                if (null == param) { break; }

                String ipAddressString = param.Value<string>("IPAddress");
                if (String.IsNullOrEmpty(ipAddressString)) { break; }

                // ShowUI defaults to true when it is absent or is not a plain JValue, so only an
                // explicit false value skips the page worker.
                Boolean showUI = true;
                JValue showUIJValue = param["ShowUI"] as JValue;
                if (null != showUIJValue)
                {
                    showUI = showUIJValue.Value<Boolean>();
                }

                ITTInstance taskInstance = new TTInstanceImpl();

                if (showUI == true)
                {
                    ITTUIWorker pageTask = new TTUIWorkerImpl();
                    pageTask.OnCreateUI = () =>
                        new DeviceActiveATaskPage();
                    taskInstance.AddObject(pageTask);
                }

                ITTMainWorker mainTask = new TTMainWorkerImpl();
                taskInstance.AddObject(mainTask);

                // The task is started before its lock is requested. When TTLockHelper yields no
                // lock, the task is shut down and the method returns null without contacting the
                // device.
                taskInstance.Run();

                Object lockObject = TTLockHelper.GetTaskLock(taskInstance);
                if (null == lockObject)
                {
                    taskInstance.Shutdown();
                    break;
                }

                lock (lockObject)
                {
                    // isOK starts true and flips to false only once the walk has returned at least
                    // one variable. Error is therefore sent for a bad address, a thrown walk or an
                    // empty result. Past that point Error is not sent, and Stop is sent only when
                    // unpacking succeeds.
                    Boolean isOK = true;
                    do
                    {
                        IPAddress ipAddress = null;
                        try
                        {
                            // IPAddress.Parse throws on malformed text. The catch logs it and
                            // leaves isOK true, so the task receives Error.
                            ipAddress = IPAddress.Parse(ipAddressString);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", ipAddressString);
                            break;
                        }

                        // Root of the walked subtree; the handler OIDs in
                        // GetObjectIdentifierDictionary sit directly beneath it.
                        String ObjectIDString = "1.3.6.1.4.1.99619.2.6.6";
                        ObjectIdentifier ObjectIDGroup = new ObjectIdentifier(ObjectIDString);

                        List<Variable> outputList = new List<Variable>();
                        int walkCount = 0;

                        try
                        {
                            // SNMP v2c bulk walk to agent port 161 with the fixed community
                            // string, a 3000 ms timeout and up to 4 repetitions per request,
                            // staying within the subtree; found variables are appended to
                            // outputList.
                            walkCount = Messenger.BulkWalk(
                                VersionCode.V2,
                                new IPEndPoint(ipAddress, 161),
                                new OctetString("sytavik"),
                                null,
                                ObjectIDGroup,
                                outputList,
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

                        // An empty walk takes the error path, because isOK is still true at this
                        // point.
                        if (outputList.Count < 1) { break; }

                        isOK = false;

                        jTokenResult = UnpackVariableList(outputList);
                        if (null == jTokenResult) { break; }

                        // Reached only after every walked variable has been unpacked successfully.
                        taskInstance.UpdateStatus("Stop");
                    } while (false);
                    if (isOK)
                    {
                        taskInstance.UpdateStatus("Error");
                    }
                } // End of lockObject
            } while (false);

            log.Debug("获取完成");
            return jTokenResult;
        }


        /// <summary>
        /// Logs one variable at debug level as its OID plus the bytes from ToBytes in two-digit
        /// lowercase hex separated by commas, writing NULL for a missing variable, OID or data; for
        /// example, bytes 0x02 0x01 0x05 print as [02, 01, 05].
        /// </summary>
        private void PrintVariable(Variable param)
        {
            StringBuilder stringBuilder = new StringBuilder("Variable: ");
            do
            {
                if (null == param)
                {
                    stringBuilder.Append("NULL");
                    break;
                }

                stringBuilder.Append("{ObjectIdentifier: ");

                ObjectIdentifier objectIdentifier = param.Id;
                if (null == objectIdentifier)
                {
                    stringBuilder.Append("NULL");
                }
                else
                {
                    stringBuilder.Append(objectIdentifier.ToString());
                }

                stringBuilder.Append(", SnmpData: ");

                ISnmpData snmpData = param.Data;
                if (null == snmpData)
                {
                    stringBuilder.Append("NULL");
                }
                else
                {
                    stringBuilder.Append("[");

                    byte[] snmpDataValueBytes = snmpData.ToBytes();
                    if (null != snmpDataValueBytes)
                    {
                        int bytesLength = snmpDataValueBytes.Length;
                        if (bytesLength > 0)
                        {
                            StringBuilder bytesStringBuilder = new StringBuilder();
                            for (int index = 0; index < bytesLength; ++index)
                            {
                                byte aByte = snmpDataValueBytes[index];
                                if (bytesStringBuilder.Length >0)
                                {
                                    bytesStringBuilder.Append(", ");
                                }
                                string hexString = String.Format("{0:x2}", aByte);
                                bytesStringBuilder.Append(hexString);
                            }
                            stringBuilder.Append(bytesStringBuilder.ToString());
                        }
                    }
                    stringBuilder.Append("]");
                }

                stringBuilder.Append("}");
            } while (false);
            log.Debug(stringBuilder.ToString());
        }

        /// <summary>
        /// Stores the data as a string under Status: an OctetString is decoded as UTF-8, and any
        /// other type uses its ToString text. Returns false only on null input or when an
        /// OctetString type code fails the cast.
        /// </summary>
        private Boolean GetActiveStatus(JToken contextJToken, ISnmpData snmpData)
        {
            Boolean result = false;
            do
            {
                if (null == contextJToken) { break; }
                if (null == snmpData) { break; }

                String value = null;

                SnmpType typeCode = snmpData.TypeCode;
                if(typeCode == SnmpType.OctetString)
                {
                    OctetString valueData = snmpData as OctetString;
                    if(null == valueData) { break; }

                    value = valueData.ToString(Encoding.UTF8);
                }
                else
                {
                    value = snmpData.ToString();
                }

                contextJToken["Status"] = value;

                result = true;
            } while (false);
            return result;
        }
        /// <summary>
        /// Reads an Integer32 or TimeTicks value as seconds since the Unix epoch in UTC, converts
        /// that instant to local time and stores DateTime.ToBinary under ActiveTime; for example,
        /// 86400 gives one day after the epoch, shifted into the local zone. Any other type returns
        /// false and writes nothing.
        /// </summary>
        private Boolean GetActiveTime(JToken contextJToken, ISnmpData snmpData)
        {
            Boolean result = false;
            do
            {
                if (null == contextJToken) { break; }
                if (null == snmpData) { break; }

                Int64 objectID = 0;
                SnmpType typeCode = snmpData.TypeCode;
                if (typeCode == SnmpType.Integer32)
                {
                    Integer32 objectIDData = snmpData as Integer32;
                    if (null == objectIDData) { break; }

                    int valueInt = objectIDData.ToInt32();
                    double valueDouble = Convert.ToDouble(valueInt);

                    // ToBinary keeps the Local kind inside the Int64, so a reader must use
                    // DateTime.FromBinary to get the same local instant back.
                    DateTime oriTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    objectID = oriTime.AddSeconds(valueDouble).ToLocalTime().ToBinary();
                }
                else if (typeCode == SnmpType.TimeTicks)
                {
                    TimeTicks objectIDData = snmpData as TimeTicks;
                    if (null == objectIDData) { break; }
                    // TimeTicks is read unsigned, so values above Int32.MaxValue still convert
                    // without going negative.
                    uint valueUInt32 = objectIDData.ToUInt32();
                    double valueDouble = Convert.ToDouble(valueUInt32);

                    DateTime oriTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    objectID = oriTime.AddSeconds(valueDouble).ToLocalTime().ToBinary();
                }
                else
                {
                    break;
                }

                result = true;
                contextJToken["ActiveTime"] = objectID;
            } while (false);
            return result;
        }
        /// <summary>
        /// Same type checks and epoch-to-local conversion as GetActiveTime, stored under
        /// ExpirationTime instead.
        /// </summary>
        private Boolean GetExpirationTime(JToken contextJToken, ISnmpData snmpData)
        {
            Boolean result = false;
            do
            {
                if (null == contextJToken) { break; }
                if (null == snmpData) { break; }

                Int64 objectID = 0;
                SnmpType typeCode = snmpData.TypeCode;
                if (typeCode == SnmpType.Integer32)
                {
                    Integer32 objectIDData = snmpData as Integer32;
                    if (null == objectIDData) { break; }

                    int valueInt = objectIDData.ToInt32();
                    double valueDouble = Convert.ToDouble(valueInt);

                    DateTime oriTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    objectID = oriTime.AddSeconds(valueDouble).ToLocalTime().ToBinary();
                }
                else if (typeCode == SnmpType.TimeTicks)
                {
                    TimeTicks objectIDData = snmpData as TimeTicks;
                    if (null == objectIDData) { break; }
                    uint valueUInt32 = objectIDData.ToUInt32();
                    double valueDouble = Convert.ToDouble(valueUInt32);

                    DateTime oriTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    objectID = oriTime.AddSeconds(valueDouble).ToLocalTime().ToBinary();
                }
                else
                {
                    break;
                }

                result = true;
                contextJToken["ExpirationTime"] = objectID;
            } while (false);
            return result;
        }
        /// <summary>
        /// Converts an Integer32 or TimeTicks value, taken as seconds, into TimeSpan ticks stored
        /// under RemainingTime; for example, 90 becomes 900000000 ticks. The Boolean outcome
        /// reaches the JToken return type through JToken's implicit conversion from bool.
        /// </summary>
        private JToken GetRemainingTime(JToken contextJToken, ISnmpData snmpData)
        {
            Boolean result = false;
            do
            {
                if (null == contextJToken) { break; }
                if (null == snmpData) { break; }

                Int64 objectID = 0;
                SnmpType typeCode = snmpData.TypeCode;
                if (typeCode == SnmpType.Integer32)
                {
                    Integer32 objectIDData = snmpData as Integer32;
                    if (null == objectIDData) { break; }

                    int valueInt = objectIDData.ToInt32();
                    double valueDouble = Convert.ToDouble(valueInt);

                    objectID = TimeSpan.FromSeconds(valueDouble).Ticks;
                }
                else if (typeCode == SnmpType.TimeTicks)
                {
                    TimeTicks objectIDData = snmpData as TimeTicks;
                    if (null == objectIDData) { break; }
                    uint valueUInt32 = objectIDData.ToUInt32();
                    double valueDouble = Convert.ToDouble(valueUInt32);

                    objectID = TimeSpan.FromSeconds(valueDouble).Ticks;
                }
                else
                {
                    break;
                }

                result = true;
                contextJToken["RemainingTime"] = objectID;
            } while (false);
            return result;
        }

        /// <summary>
        /// Lazily built map from OID to handler; UnpackVariable looks up each walked variable's Id
        /// here.
        /// </summary>
        private Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, Boolean>> __ObjectIdentifierDictionary;
        private Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, Boolean>> GetObjectIdentifierDictionary()
        {
            do
            {
                if (null == __ObjectIdentifierDictionary)
                {
                    __ObjectIdentifierDictionary = new Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, Boolean>>();
                }
                // The map is filled only while it is empty, so repeated calls reuse the same
                // entries instead of re-adding keys, which Add would reject as duplicates.
                if (__ObjectIdentifierDictionary.Count > 0) { break; }

                string activeStatus = "1.3.6.1.4.1.99619.2.6.6.1";
                ObjectIdentifier activeStatusObject = new ObjectIdentifier(activeStatus);

                string activeTime = "1.3.6.1.4.1.99619.2.6.6.2";
                ObjectIdentifier activeTimeObject = new ObjectIdentifier(activeTime);
                string expirationTime = "1.3.6.1.4.1.99619.2.6.6.3";
                ObjectIdentifier expirationTimeObject = new ObjectIdentifier(expirationTime);

                string remainingTime = "1.3.6.1.4.1.99619.2.6.6.4";
                ObjectIdentifier remainingTimeObject = new ObjectIdentifier(remainingTime);

                // Three OIDs are mapped. A walked variable whose OID matches none of them makes
                // UnpackVariable return false, which discards the whole result in
                // UnpackVariableList.
                __ObjectIdentifierDictionary.Add(activeStatusObject, GetActiveStatus);
                __ObjectIdentifierDictionary.Add(activeTimeObject, GetActiveTime);
                __ObjectIdentifierDictionary.Add(expirationTimeObject, GetExpirationTime);
            } while (false);
            return __ObjectIdentifierDictionary;
        }

        /// <summary>
        /// Logs the variable, then dispatches it to the handler registered for its exact OID.
        /// Returns false for a null context, variable, Id or Data, an unregistered OID, or a
        /// handler that reports failure.
        /// </summary>
        private Boolean UnpackVariable(JToken contextJToken, Variable variable)
        {
            Boolean result = false;
            do
            {
                if (null == contextJToken) { break; }

                PrintVariable(variable);

                do
                {
                    if (null == variable) { break; }
                    Dictionary<ObjectIdentifier, Func<JToken, ISnmpData, Boolean>> objectIdentifierDictionary = GetObjectIdentifierDictionary();
                    if (null == objectIdentifierDictionary) { break; }
                    int dictionaryCount = objectIdentifierDictionary.Count;
                    if (dictionaryCount < 1) { break; }

                    ObjectIdentifier objectID = variable.Id;
                    if (null == objectID) { break; }

                    ISnmpData variableData = variable.Data;
                    if (null == variableData){ break; }

                    if (objectIdentifierDictionary.ContainsKey(objectID))
                    {
                        Func<JToken, ISnmpData, Boolean> getObjectAction = objectIdentifierDictionary[objectID];
                        if (null != getObjectAction)
                        {
                            result = getObjectAction(contextJToken, variableData);
                        }
                    }
                } while (false);
            } while (false);
            return result;
        }
        /// <summary>
        /// Builds one JObject shared by all handlers and unpacks variables in walk order. The first
        /// failure replaces the object with null and stops the loop, so a partial object is never
        /// returned. A null or empty list also yields null.
        /// </summary>
        private JToken UnpackVariableList(IList<Variable> param)
        {
            JToken result = null;
            do
            {
                if (null == param) { break; }
                int outputCount = param.Count;
                if(outputCount < 1) { break; }

                result = new JObject();
                foreach (Variable variable in param)
                {
                    Boolean getResult = UnpackVariable(result, variable);
                    if(getResult != true)
                    {
                        result = null;
                        break;
                    }
                }
            } while (false);
            return result;
        }
    }
}
