/*
 * Reads a device's activation state over SNMP and returns it as a JSON object. GetStatus builds a
 * task instance, optionally with a UI page, and runs it. It stores the requested IP address as a
 * resource on that task and then, while holding the task's lock, calls the private query helpers
 * in a fixed order. Each helper does one SNMPv2c GET for one OID on the device and wraps the
 * outcome in a small JObject with an Error flag. GetStatus stops at the first helper that reports
 * an error. It marks the task "Stop" when it has a full answer and "Error" otherwise.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU620DeviceActiveAARemoter", Type = typeof(IPU620DeviceActiveAARemoter))]
    public class PU620DeviceActiveAARemoterImpl : IPU620DeviceActiveAARemoter
    {
        /// <summary>
        /// The static logger is the only field, so calls share no state; each GetStatus call builds
        /// and drives its own task instance.
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 获取设备激活状态。
        /// </summary>
        /// <param name="param">参数。
        /// <list type="table"><listheader><term>IPAddress</term></listheader><description>待激活的设备的IP地址</description></list>
        /// <list type="table"><listheader><term>ShowUI</term></listheader><description>是否显示激活界面</description></list>
        /// </param>
        /// <returns><para>激活状态。具体参见设备激活模块-SNMP对象定义清单-v1.1.docx</para>
        /// <list type="table"><listheader><term>Status</term></listheader><description>激活状态(Unenabled: 未激活, Enabled: 已激活)</description></list></returns>
        public JToken GetStatus(JToken param)
        {
            log.Debug("获取设备激活状态...");
            // Stays null unless a full answer is built, so callers get null for a null param, an
            // empty IPAddress, a missing lock or resource worker, or any failed query.
            JToken resultStatus = null;
            if ((param != null))
            {
                string ipAddress = param.Value<string>("IPAddress");
                if (!string.IsNullOrEmpty(ipAddress))
                {
                    // ShowUI defaults to true. It is only read when the token is a JValue, so if
                    // the key is missing or holds an object or array, the UI is still shown.
                    bool showUI = true;
                    JValue showUIJValue = param["ShowUI"] as JValue;
                    if ((showUIJValue != null))
                        showUI = showUIJValue.Value<bool>();
                    // The optional UI worker is added before the main worker, and both are added
                    // before Run, so the task starts with every worker it will use.
                    ITTInstance taskInstance = new TTInstanceImpl();
                    if ((showUI == true))
                    {
                        ITTUIWorker uiWorker = new TTUIWorkerImpl();
                        uiWorker.OnCreateUI = () => new DeviceActiveATaskPage();
                        taskInstance.AddObject(uiWorker);
                    }

                    ITTMainWorker mainWorker = new TTMainWorkerImpl();
                    taskInstance.AddObject(mainWorker);
                    taskInstance.Run();

                    // All SNMP queries and task status updates for this call run while holding
                    // this lock. If no lock object is returned, the task is shut down and null is
                    // returned.
                    object lockObj = TTLockHelper.GetTaskLock(taskInstance);
                    if ((lockObj != null))
                    {
                        lock (lockObj)
                        {
                            bool error = true;
                            ITTResourceWorker resouceWorker = null;
                            // The IP address is registered under "IPAddress" on the resource
                            // worker. Each query helper then receives the task instance and reads
                            // the address back through TTResourceHelper, so this must happen
                            // before any helper is called.
                            taskInstance.TryGetObject("ResourceWorker", out resouceWorker);
                            if ((resouceWorker != null))
                            {
                                resouceWorker.AddResource("IPAddress", new TTManagedResourceImpl<string>(ipAddress));

                                // The helpers always return a non-null JObject, so the real
                                // failure signal is its "Error" flag; the null checks only guard
                                // the chain.
                                JToken activeStatusJToken = GetActiveStatus(taskInstance);
                                if ((activeStatusJToken != null))
                                {
                                    bool localError = activeStatusJToken.Value<bool>("Error");
                                    if ((localError == false))
                                    {
                                        string status = activeStatusJToken.Value<string>("Status");
                                        // "Unenabled" ends the chain early with only Status in the
                                        // result. Any other status text, not only "Enabled", goes
                                        // on to four more queries.
                                        if ((status == "Unenabled"))
                                        {
                                            error = false;
                                            resultStatus = new JObject();
                                            resultStatus["Status"] = status;
                                            taskInstance.UpdateStatus("Stop");
                                        }
                                        else
                                        {
                                            // Each following helper is a separate SNMP GET. If any
                                            // one of them fails, the status already read is
                                            // dropped, resultStatus stays null and the task is set
                                            // to "Error".
                                            JToken activeTimeJToken = GetActiveTime(taskInstance);
                                            if ((activeTimeJToken != null))
                                            {
                                                bool localError2 = activeTimeJToken.Value<bool>("Error");
                                                if ((localError2 == false))
                                                {
                                                    long activeTime = activeTimeJToken.Value<long>("ActiveTime");

                                                    JToken expirationTimeJToken = GetExpirationTime(taskInstance);
                                                    if ((expirationTimeJToken != null))
                                                    {
                                                        bool localError3 = expirationTimeJToken.Value<bool>("Error");
                                                        if ((localError3 == false))
                                                        {
                                                            long expirationTime = expirationTimeJToken.Value<long>("ExpirationTime");

                                                            JToken remainingTimeJToken = GetRemainingTime(taskInstance);
                                                            if ((remainingTimeJToken != null))
                                                            {
                                                                bool localError4 = remainingTimeJToken.Value<bool>("Error");
                                                                if ((localError4 == false))
                                                                {
                                                                    long remainingTime = remainingTimeJToken.Value<long>("RemainingTime");

                                                                    JToken activeCodeJToken = GetActiveCode(taskInstance);
                                                                    if ((activeCodeJToken != null))
                                                                    {
                                                                        bool localError5 = activeCodeJToken.Value<bool>("Error");
                                                                        if ((localError5 == false))
                                                                        {
                                                                            string activeCode = activeCodeJToken.Value<string>("Code");
                                                                            error = false;
                                                                            resultStatus = new JObject();
                                                                            resultStatus["Status"] = status;
                                                                            resultStatus["ActiveTime"] = activeTime;
                                                                            resultStatus["ExpirationTime"] = expirationTime;
                                                                            resultStatus["RemainingTime"] = remainingTime;
                                                                            resultStatus["Code"] = activeCode;
                                                                            taskInstance.UpdateStatus("Stop");
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // error is cleared only on the two success paths, so every other
                                // outcome inside the resource-worker branch leaves the task in
                                // "Error".
                                if ((error == true))
                                    taskInstance.UpdateStatus("Error");
                            }
                        }
                    }
                    else
                        taskInstance.Shutdown();
                }
            }

            log.Debug("获取完成");
            return resultStatus;
        }

        /// <summary>
        /// Reads the status text. The do/while(false) block serves as a breakable block: any break
        /// leaves Error true and Status null, and a JObject is returned on every path.
        /// </summary>
        private JToken GetActiveStatus(object param)
        {
            JToken resultStatus = null;
            bool error = true;
            string localStatus = null;
            // param is the task instance that GetStatus filled. The address is parsed again here,
            // so a malformed IP is logged and reported as Error rather than thrown.
            string ipAddress = TTResourceHelper.GetResource<string>(param, "IPAddress");
            do
            {
                if (string.IsNullOrEmpty(ipAddress))
                    break;

                IPAddress ipAddr = null;
                try
                {
                    ipAddr = IPAddress.Parse(ipAddress);
                }
                catch (Exception exp)
                {
                    log.Error(exp, "IP地址不合法: IPAddress: " + ipAddress);
                    break;
                }

                IList<Variable> variables = null;
                try
                {
                    // One SNMPv2c GET to UDP port 161 with the fixed community string, a single
                    // OID and a 3000 ms timeout. Exceptions, including a timeout, are caught below
                    // and turned into Error.
                    variables = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddr, 161), new OctetString("sytavik"), new List<Variable>() { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.2.6.6.1")) }, 3000);
                }
                catch (Exception exp)
                {
                    log.Error(exp, "无法获取设备的激活状态");
                    break;
                }

                if (variables == null) break;

                // An empty or null response, variable or value all count as failure.
                if (variables.Count < 1) break;

                Variable variable = variables[0];
                if (variable == null) break;

                ISnmpData data = variable.Data;
                if (data == null) break;

                SnmpType type = data.TypeCode;
                // Only an OctetString value is accepted here. Any other SNMP type leaves Error
                // true.
                switch (type)
                {
                    case SnmpType.OctetString:
                    {
                        OctetString octetString = data as OctetString;
                        if (octetString == null) break;

                        // The octet string is decoded as UTF-8 text; GetStatus compares this text
                        // with "Unenabled".
                        localStatus = octetString.ToString(System.Text.Encoding.UTF8);
                        error = false;
                    }
                    break;
                    default:
                        break;
                }
            } while (false);

            resultStatus = new JObject();
            resultStatus["Error"] = error;
            resultStatus["Status"] = localStatus;
            return resultStatus;
        }

        /// <summary>
        /// Reads the activation time from OID suffix .2 and returns it under "ActiveTime". The
        /// value is encoded as DateTime.ToBinary of a local time, and it is 0 when Error is true.
        /// </summary>
        private JToken GetActiveTime(object param)
        {
            JToken resultStatus = null;
            bool error = true;
            long localStatus = 0;
            string ipAddress = TTResourceHelper.GetResource<string>(param, "IPAddress");
            do
            {
                if (string.IsNullOrEmpty(ipAddress))
                    break;

                IPAddress ipAddr = null;
                try
                {
                    ipAddr = IPAddress.Parse(ipAddress);
                }
                catch (Exception exp)
                {
                    log.Error(exp, "IP地址不合法: IPAddress: " + ipAddress);
                    break;
                }

                IList<Variable> variables = null;
                try
                {
                    variables = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddr, 161), new OctetString("sytavik"), new List<Variable>() { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.2.6.6.2")) }, 3000);
                }
                catch (Exception exp)
                {
                    log.Error(exp, "无法获取设备的激活时间");
                    break;
                }

                if (variables == null) break;

                if (variables.Count < 1) break;

                Variable variable = variables[0];
                if (variable == null) break;

                ISnmpData data = variable.Data;
                if (data == null) break;

                SnmpType type = data.TypeCode;
                switch (type)
                {
                    // Integer32 and TimeTicks values are both handled as whole seconds since
                    // 1970-01-01 UTC. For example, 86400 becomes 1970-01-02 00:00 UTC, which is
                    // then converted to the machine's local time.
                    case SnmpType.Integer32:
                    {
                        Integer32 integer = data as Integer32;
                        if (integer == null) break;

                        int seconds = integer.ToInt32();
                        double doubleSeconds = System.Convert.ToDouble(seconds);
                        System.DateTime baseTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        // ToBinary keeps the Local kind together with the ticks, so a consumer
                        // should decode the value with DateTime.FromBinary rather than treating it
                        // as raw ticks.
                        localStatus = baseTime.AddSeconds(doubleSeconds).ToLocalTime().ToBinary();
                        error = false;
                    }
                    break;
                    case SnmpType.TimeTicks:
                    {
                        TimeTicks timeTicks = data as TimeTicks;
                        if (timeTicks == null) break;

                        uint seconds = timeTicks.ToUInt32();
                        double doubleSeconds = System.Convert.ToDouble(seconds);
                        System.DateTime baseTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        localStatus = baseTime.AddSeconds(doubleSeconds).ToLocalTime().ToBinary();
                        error = false;
                    }
                    break;
                    default:
                        break;
                }
            } while (false);

            resultStatus = new JObject();
            resultStatus["Error"] = error;
            resultStatus["ActiveTime"] = localStatus;
            return resultStatus;
        }

        /// <summary>
        /// Works the same way as GetActiveTime, including the seconds-since-1970 conversion and the
        /// ToBinary encoding, but reads OID suffix .3 and returns "ExpirationTime".
        /// </summary>
        private JToken GetExpirationTime(object param)
        {
            JToken resultStatus = null;
            bool error = true;
            long localStatus = 0;
            string ipAddress = TTResourceHelper.GetResource<string>(param, "IPAddress");
            do
            {
                if (string.IsNullOrEmpty(ipAddress))
                    break;

                IPAddress ipAddr = null;
                try
                {
                    ipAddr = IPAddress.Parse(ipAddress);
                }
                catch (Exception exp)
                {
                    log.Error(exp, "IP地址不合法: IPAddress: " + ipAddress);
                    break;
                }

                IList<Variable> variables = null;
                try
                {
                    variables = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddr, 161), new OctetString("sytavik"), new List<Variable>() { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.2.6.6.3")) }, 3000);
                }
                catch (Exception exp)
                {
                    log.Error(exp, "无法获取设备的激活过期时间");
                    break;
                }

                if (variables == null) break;

                if (variables.Count < 1) break;

                Variable variable = variables[0];
                if (variable == null) break;

                ISnmpData data = variable.Data;
                if (data == null) break;

                SnmpType type = data.TypeCode;
                switch (type)
                {
                    case SnmpType.Integer32:
                    {
                        Integer32 integer = data as Integer32;
                        if (integer == null) break;

                        int seconds = integer.ToInt32();
                        double doubleSeconds = System.Convert.ToDouble(seconds);
                        System.DateTime baseTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        localStatus = baseTime.AddSeconds(doubleSeconds).ToLocalTime().ToBinary();
                        error = false;
                    }
                    break;
                    case SnmpType.TimeTicks:
                    {
                        TimeTicks timeTicks = data as TimeTicks;
                        if (timeTicks == null) break;

                        uint seconds = timeTicks.ToUInt32();
                        double doubleSeconds = System.Convert.ToDouble(seconds);
                        System.DateTime baseTime = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                        localStatus = baseTime.AddSeconds(doubleSeconds).ToLocalTime().ToBinary();
                        error = false;
                    }
                    break;
                    default:
                        break;
                }
            } while (false);

            resultStatus = new JObject();
            resultStatus["Error"] = error;
            resultStatus["ExpirationTime"] = localStatus;
            return resultStatus;
        }

        /// <summary>
        /// Reads OID suffix .4 and returns "RemainingTime" as a duration rather than a point in
        /// time: the value is a TimeSpan tick count, and it is 0 when Error is true.
        /// </summary>
        private JToken GetRemainingTime(object param)
        {
            JToken resultStatus = null;
            bool error = true;
            long localStatus = 0;
            string ipAddress = TTResourceHelper.GetResource<string>(param, "IPAddress");
            do
            {
                if (string.IsNullOrEmpty(ipAddress))
                    break;

                IPAddress ipAddr = null;
                try
                {
                    ipAddr = IPAddress.Parse(ipAddress);
                }
                catch (Exception exp)
                {
                    log.Error(exp, "IP地址不合法: IPAddress: " + ipAddress);
                    break;
                }

                IList<Variable> variables = null;
                try
                {
                    variables = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddr, 161), new OctetString("sytavik"), new List<Variable>() { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.2.6.6.4")) }, 3000);
                }
                catch (Exception exp)
                {
                    log.Error(exp, "无法获取设备的剩余激活时间");
                    break;
                }

                if (variables == null) break;

                if (variables.Count < 1) break;

                Variable variable = variables[0];
                if (variable == null) break;

                ISnmpData data = variable.Data;
                if (data == null) break;

                SnmpType type = data.TypeCode;
                switch (type)
                {
                    case SnmpType.Integer32:
                    {
                        Integer32 integer = data as Integer32;
                        if (integer == null) break;

                        int seconds = integer.ToInt32();
                        double doubleSeconds = System.Convert.ToDouble(seconds);
                        // There are 10,000,000 ticks per second, so a value of 90 gives
                        // 900,000,000. TimeSpan.FromTicks turns it back into 1.5 minutes.
                        localStatus = TimeSpan.FromSeconds(doubleSeconds).Ticks;
                        error = false;
                    }
                    break;
                    case SnmpType.TimeTicks:
                    {
                        TimeTicks timeTicks = data as TimeTicks;
                        if (timeTicks == null) break;

                        uint seconds = timeTicks.ToUInt32();
                        double doubleSeconds = System.Convert.ToDouble(seconds);
                        localStatus = TimeSpan.FromSeconds(doubleSeconds).Ticks;
                        error = false;
                    }
                    break;
                    default:
                        break;
                }
            } while (false);

            resultStatus = new JObject();
            resultStatus["Error"] = error;
            resultStatus["RemainingTime"] = localStatus;
            return resultStatus;
        }
        
        /// <summary>
        /// Reads the code from OID suffix .5, the same OID that the activation SET in
        /// PU620DeviceActiveBRemoterImpl writes to. Activate later compares this "Code" with the
        /// code it sent.
        /// </summary>
        private JToken GetActiveCode(object param)
        {
            JToken resultStatus = null;
            bool error = true;
            string localStatus = null;
            string ipAddress = TTResourceHelper.GetResource<string>(param, "IPAddress");
            do
            {
                if (string.IsNullOrEmpty(ipAddress))
                    break;

                IPAddress ipAddr = null;
                try
                {
                    ipAddr = IPAddress.Parse(ipAddress);
                }
                catch (Exception exp)
                {
                    log.Error(exp, "IP地址不合法: IPAddress: " + ipAddress);
                    break;
                }

                IList<Variable> variables = null;
                try
                {
                    variables = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddr, 161), new OctetString("sytavik"), new List<Variable>() { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.2.6.6.5")) }, 3000);
                }
                catch (Exception exp)
                {
                    log.Error(exp, "无法获取设备的激活码");
                    break;
                }

                if (variables == null) break;

                if (variables.Count < 1) break;

                Variable variable = variables[0];
                if (variable == null) break;

                ISnmpData data = variable.Data;
                if (data == null) break;

                SnmpType type = data.TypeCode;
                switch (type)
                {
                    case SnmpType.OctetString:
                    {
                        OctetString octetString = data as OctetString;
                        if (octetString == null) break;

                        localStatus = octetString.ToString(System.Text.Encoding.UTF8);
                        error = false;
                    }
                    break;
                    default:
                        // Unlike the other helpers, this one accepts a value of any other SNMP
                        // type as success and uses its ToString() text as the code.
                        localStatus = data.ToString();
                        error = false;
                        break;
                }
            } while (false);

            resultStatus = new JObject();
            resultStatus["Error"] = error;
            resultStatus["Code"] = localStatus;
            return resultStatus;
        }
    }
}
