/*
 * Synchronises a remote device's clock over SNMP and reports the outcome through a task instance.
 * Startup builds a task instance with a UI worker that creates a TSNMPNTPTaskPage and a main
 * worker, runs it, and takes its task lock. Inside the lock it parses the address, sends an SNMPv1
 * Set built by GetRequestVariableList that carries the current UTC time in seconds, and decodes
 * the first response variable through UnpackResponseVariableList. The task status ends as Succeed,
 * Failed or Error depending on how far that path got, and the method returns the device time in
 * DateTime.ToBinary form, or 0 on any failure.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using TorvoLin;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// P600 CI610T NTPA Remoter Implementation
    /// </summary>
    [AppService(Name = "CI610TSNMPNTPARemoter", Type = typeof(ICI610TSNMPNTPARemoter))]
    public class CI610TSNMPNTPARemoterImpl : ICI610TSNMPNTPARemoter
    {
        [AppResource]
        public TorvoLin.ILanguageHelper LanguageHelper;
        /// <summary>
        /// Returns 0 for a null or empty address, when no task lock is obtained, or when the
        /// exchange fails; otherwise the decoded device time as the ToBinary value of a local-time
        /// DateTime. param must be a literal IP address, because IPAddress.Parse does no name
        /// lookup.
        /// </summary>
        public long Startup(String param)
        {
            log.Debug("时间同步...");
            long result = 0l;
            // An empty address returns 0 before any task instance is created, so no status is ever
            // shown for it.
            if (string.IsNullOrEmpty(param)) goto Label_Exit;

            ITTInstance instance = new TTInstanceImpl();

            {
                // The UI worker builds its page through the OnCreateUI delegate; both workers are
                // added before Run is called.
                ITTUIWorker worker = new TTUIWorkerImpl();
                worker.OnCreateUI = () => new TSNMPNTPTaskPage();
                instance.AddObject(worker);
            }

            {
                ITTMainWorker worker = new TTMainWorkerImpl();
                instance.AddObject(worker);
            }

            instance.Run();

            // 置任务锁

            var obj = TTLockHelper.GetTaskLock(instance);
            // Without a task lock the instance is shut down again and 0 is returned without
            // contacting the device.
            if (obj == null)
            {
                instance.Shutdown();
                goto Label_Exit;
            }

            lock (obj)
            {
                // Stays true unless Messenger.Set returns, so both an invalid address and a failed
                // request end with status Error rather than Failed.
                bool noResponseFlag = true;
                // do/while(false) gives one block that each failing step leaves by break, falling
                // through to the Error check below.
                do
                {
                    IPAddress ipAddress = null;
                    try
                    {
                        ipAddress = IPAddress.Parse(param);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", param);
                        break;
                    }

                    IList<Variable> requestVariableList = GetRequestVariableList();
                    IList<Variable> responseVariableList = null;
                    try
                    {
                        // SNMPv1 Set to UDP port 161 with the configured community string and a
                        // 3000 ms timeout; any exception it throws is logged and treated as no
                        // response.
                        responseVariableList = Messenger.Set(VersionCode.V1,
                                                                                    new IPEndPoint(ipAddress, 161),
                                                                                    new OctetString(SNMPSettings.Community),
                                                                                    requestVariableList,
                                                                                    3000);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "时间同步失败");
                        break;
                    }

                    noResponseFlag = false;

                    result = UnpackResponseVariableList(responseVariableList);
                    // A response that cannot be decoded into a time yields 0 and is reported as
                    // Failed; any decoded time counts as Succeed.
                    if (result == 0L)
                    {
                        instance.UpdateStatus("Failed");
                    }
                    else
                    {
                        instance.UpdateStatus("Succeed");
                    }
                } while (false);

                if (noResponseFlag)
                {
                    instance.UpdateStatus("Error");
                }
            }

        Label_Exit:
            log.Debug("时间同步完成");
            return result;
        }

        /// <summary>
        /// Builds a one-variable Set request pairing the fixed OID with the current UTC time as
        /// whole seconds since the Unix epoch, wrapped in a TimeTicks value.
        /// </summary>
        private IList<Variable> GetRequestVariableList()
        {
            IList<Variable> list = new List<Variable>();

            String objectidString = "1.3.6.1.4.1.99619.3.1.8";
            ObjectIdentifier objectidentifier = new ObjectIdentifier(objectidString);

            DateTime now = DateTime.UtcNow;
            DateTime intialDateTime = new DateTime(1970, 1, 1, 0, 0, 0,DateTimeKind.Utc);
            TimeSpan ts = now - intialDateTime;
            double totalSeconds = ts.TotalSeconds;
            // Convert.ToUInt32 rounds to the nearest integer, so 1,000,000,000.6 elapsed seconds
            // becomes 1,000,000,001, which is stored unchanged as the TimeTicks count.
            uint v = Convert.ToUInt32(totalSeconds);

            TimeTicks value = new TimeTicks(v);

            Variable variable = new Variable(objectidentifier, value);
            list.Add(variable);

            return list;
        }

        /// <summary>
        /// Reads only the first returned variable; a null or empty list, a null variable or null
        /// data all give 0. Integer32 and TimeTicks payloads are both read as seconds since the
        /// Unix epoch, and any other type gives 0.
        /// </summary>
        private long UnpackResponseVariableList(IList<Variable> param)
        {
            long result = 0l;
            do
            {
                if (param == null) break;
                if (param.Count < 1) break;

                Variable variable = param[0];
                if (variable == null) break;

                ISnmpData data = variable.Data;
                if (data == null) break;

                if (data.TypeCode == SnmpType.Integer32)
                {
                    Integer32 integer32 = data as Integer32;
                    if (integer32 == null) break;

                    int v = integer32.ToInt32();
                    double totalSeconds = Convert.ToDouble(v);
                    DateTime intialDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    // Example: an Integer32 of 86400 is one day after the epoch in UTC;
                    // ToLocalTime shifts it into the machine's zone and ToBinary packs the ticks
                    // and kind into the returned long.
                    result = intialDateTime.AddSeconds(totalSeconds).ToLocalTime().ToBinary();
                }
                else if (data.TypeCode == SnmpType.TimeTicks)
                {
                    TimeTicks timeTicks = data as TimeTicks;
                    if (timeTicks == null) break;

                    // TimeTicks is unsigned, so values above Int32.MaxValue are still converted in
                    // this branch.
                    uint v = timeTicks.ToUInt32();
                    double totalSeconds = Convert.ToDouble(v);
                    DateTime intialDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    result = intialDateTime.AddSeconds(totalSeconds).ToLocalTime().ToBinary();
                }
                else
                {
                    result = 0l;
                }
            } while (false);

            return result;
        }

        /// <summary>
        /// Shared by all instances for the start, error and completion messages.
        /// </summary>
        static private Logger log = LogManager.GetCurrentClassLogger();
    }
}
