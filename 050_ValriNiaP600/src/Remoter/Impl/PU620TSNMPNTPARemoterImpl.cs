/*
 * Sends the local UTC time to a remote PU620 device over SNMP and returns the time the device
 * reports back. Startup parses the address and builds the request with GetRequestVariableList.
 * While holding the TATK task lock, it sends a v2c SET to port 161 with a 3000 ms timeout and
 * passes the reply to UnpackResponseVariableList. The result is a local-time DateTime packed with
 * ToBinary, or 0 when nothing usable came back. Along the way the task status is set to "Succeed",
 * "Failed" or "Error".
 */
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using NLog;
using TorvoLin.Common.TATK;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU620TSNMPNTPARemoter", Type = typeof(IPU620TSNMPNTPARemoter))]
    public class PU620TSNMPNTPARemoterImpl : IPU620TSNMPNTPARemoter
    {
        #region Private Field(s)
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region Public API(s)
        public long Startup(string param)
        {
            log.Debug("时间同步...");

            // Stays 0 unless a reply is unpacked, so an empty address, a missing lock or a request
            // error all return 0.
            long timestamp = 0;

            if (!string.IsNullOrEmpty(param))
            {
                ITTInstance tInstance = new TTInstanceImpl();

                #region Task Initialize
                // This task gets a UI worker whose factory builds a TSNMPNTPTaskPage, where the
                // restart remoters use a report worker instead.
                ITTUIWorker uiWorker = new TTUIWorkerImpl();
                uiWorker.OnCreateUI = (() => { return new TSNMPNTPTaskPage(); });
                tInstance.AddObject(uiWorker);

                ITTMainWorker mainWorker = new TTMainWorkerImpl();
                tInstance.AddObject(mainWorker);
                #endregion

                tInstance.Run();

                object oTaskLock = TTLockHelper.GetTaskLock(tInstance);
                // Without a lock object the instance is shut down and 0 is returned.
                if (oTaskLock == null)
                {
                    tInstance.Shutdown();
                }
                else
                {
                    lock (oTaskLock)
                    {
                        bool isError = true;

                        IPAddress ipAddress = null;
                        try
                        {
                            ipAddress = IPAddress.Parse(param);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", param);
                        }

                        if (ipAddress != null)
                        {
                            IList<Variable> requestVariableList = GetRequestVariableList();
                            IList<Variable> responseVariableList = null;
                            try
                            {
                                responseVariableList = Messenger.Set(VersionCode.V2,
                                    new IPEndPoint(ipAddress, 161),
                                    new OctetString(SNMPSettings.Community),
                                    requestVariableList,
                                    3000);
                                // Cleared as soon as the SET returns without throwing, before the
                                // reply is inspected. A reply that cannot be unpacked then counts
                                // as "Failed", not "Error".
                                isError = false;
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "时间同步失败");
                            }

                            if (!isError)
                            {
                                timestamp = UnpackResponseVariableList(responseVariableList);
                                // Zero is what the unpack method returns for an absent, empty or
                                // unsupported reply.
                                if (timestamp == 0)
                                {
                                    tInstance.UpdateStatus("Failed");
                                }
                                else
                                {
                                    tInstance.UpdateStatus("Succeed");
                                }
                            }
                        }

                        if (isError)
                        {
                            tInstance.UpdateStatus("Error");
                        }
                    }
                }
            }

            log.Debug("时间同步完成");
            // Callers recover the time with DateTime.FromBinary; 0 means no time was obtained.
            return timestamp;
        }

        /// <summary>
        /// Builds a one-variable list for the fixed OID, carrying the current whole seconds since
        /// the Unix epoch.
        /// </summary>
        private IList<Variable> GetRequestVariableList()
        {
            List<Variable> variableList = new List<Variable>();

            string oidString = "1.3.6.1.4.1.99619.2.1.8";

            ObjectIdentifier oid = new ObjectIdentifier(oidString);

            DateTime nowUTC = DateTime.UtcNow;
            DateTime utcStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            TimeSpan timeSpan = nowUTC - utcStart;
            double totalSeconds = timeSpan.TotalSeconds;
            // Convert.ToUInt32 rounds to the nearest whole second, so 12.6 elapsed seconds becomes
            // 13. The value must fit in a uint or the conversion throws.
            uint seconds = Convert.ToUInt32(totalSeconds);

            // The seconds count itself is passed as the TimeTicks value sent to the device.
            TimeTicks data = new TimeTicks(seconds);

            Variable variable = new Variable(oid, data);

            variableList.Add(variable);

            return variableList;
        }

        /// <summary>
        /// Reads only the first variable. An Integer32 or TimeTicks value is taken as seconds since
        /// the Unix epoch. Any other type, or a null list, variable or data, gives 0.
        /// </summary>
        private long UnpackResponseVariableList(IList<Variable> param)
        {
            long timestamp = 0;
            if (param == null)
            {
                return timestamp;
            }
            if (param.Count < 1)
            {
                return timestamp;
            }
            Variable variable = param[0];
            if (variable == null)
            {
                return timestamp;
            }
            ISnmpData data = variable.Data;
            if (data == null)
            {
                return timestamp;
            }

            SnmpType typeCode = data.TypeCode;
            if (typeCode == SnmpType.Integer32)
            {
                Integer32 id = data as Integer32;
                if (id == null)
                {
                    return timestamp;
                }
                int second = id.ToInt32();
                double seconds = Convert.ToDouble(second);
                DateTime utcStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // For example, a value of 3600 becomes the epoch plus one hour in UTC. That time
                // is converted to local time and packed with ToBinary, which also encodes the
                // local kind.
                timestamp = utcStart.AddSeconds(seconds).ToLocalTime().ToBinary();
            }
            else if (typeCode == SnmpType.TimeTicks)
            {
                TimeTicks ticks = data as TimeTicks;
                if (ticks == null)
                {
                    return timestamp;
                }
                // Same conversion as the Integer32 branch, but the unsigned read accepts values
                // above int.MaxValue.
                uint second = ticks.ToUInt32();
                double seconds = Convert.ToDouble(second);
                DateTime utcStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                timestamp = utcStart.AddSeconds(seconds).ToLocalTime().ToBinary();
            }

            return timestamp;
        }
        #endregion
    }
}
