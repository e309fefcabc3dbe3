/*
 * Restarts a remote PU730 device over SNMP and reports the outcome to a TATK task instance.
 * RestartDevice parses the address string and, while holding the task's lock, sends a v2c SET that
 * writes Integer32 1 to one fixed OID on port 161 with a 3000 ms timeout. GetResponseInteger32
 * pulls the reply value, which decides whether the status becomes "Succeed", "Failed" or "Error".
 * A null or empty address skips all of this, and only the two debug lines are logged.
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
    [AppService(Name = "PU730TSNMPRestartRemoter", Type = typeof(IPU730TSNMPRestartRemoter))]
    public class PU730TSNMPRestartRemoterImpl : IPU730TSNMPRestartRemoter
    {
        #region Private Field(s)
        private static Logger log = LogManager.GetCurrentClassLogger();
        #endregion

        #region Public API(s)
        public void RestartDevice(string param)
        {
            log.Debug("重启PU730设备...");

            if (!string.IsNullOrEmpty(param))
            {
                ITTInstance tInstance = new TTInstanceImpl();

                #region Task Initialize
                // The report worker's factory lambda supplies a TSNMPRestartTaskPage. Both workers
                // are added before Run, so the instance has them when it starts.
                ITTReportWorker reportWorker = new TTReportWorkerImpl();
                reportWorker.OnCreateReporter = (() => { return new TSNMPRestartTaskPage(); });
                tInstance.AddObject(reportWorker);

                ITTMainWorker mainWorker = new TTMainWorkerImpl();
                tInstance.AddObject(mainWorker);
                #endregion

                tInstance.Run();

                // If no lock object is obtained, the instance is shut down at once and no SNMP
                // request is made.
                object oTaskLock = TTLockHelper.GetTaskLock(tInstance);
                if (oTaskLock == null)
                {
                    tInstance.Shutdown();
                }
                else
                {
                    lock (oTaskLock)
                    {
                        // Starts as true and is cleared only when a usable Integer32 reply
                        // arrives. A bad address, a thrown SET or an unexpected reply therefore
                        // all end in "Error".
                        bool isError = true;

                        IPAddress ipAddress = null;
                        try
                        {
                            // IPAddress.Parse throws on malformed text. The catch logs it and
                            // leaves ipAddress null, which skips the SET.
                            ipAddress = IPAddress.Parse(param);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, "IP地址不合法: IPAddress: {0}", param);
                        }

                        IList<Variable> responseVariableList = null;
                        if (ipAddress != null)
                        {
                            try
                            {
                                // The SET runs inside the lock, so the lock can be held for up to
                                // the 3000 ms timeout.
                                responseVariableList = Messenger.Set(VersionCode.V2,
                                    new IPEndPoint(ipAddress, 161),
                                    new OctetString(SNMPSettings.Community),
                                    new List<Variable>
                                    {
                                        new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.4.6.4"), new Integer32(1))
                                    },
                                    3000);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "未能成功重启设备");
                            }
                        }

                        // Called even when no request was sent; a null list simply yields null.
                        Integer32 id = GetResponseInteger32(responseVariableList);
                        if (id != null)
                        {
                            isError = false;
                            int response = id.ToInt32();
                            // For example, a reply of Integer32 1 gives "Succeed", Integer32 0
                            // gives "Failed", and an OctetString reply gives "Error".
                            if (response == 1)
                            {
                                tInstance.UpdateStatus("Succeed");
                            }
                            else
                            {
                                tInstance.UpdateStatus("Failed");
                            }
                        }

                        if (isError)
                        {
                            tInstance.UpdateStatus("Error");
                        }
                    }
                }
            }

            // Logged on every path, including an empty address and a failed request.
            log.Debug("设备正在重启");
        }
        #endregion

        #region Private API(s)
        /// <summary>
        /// Returns the first variable's data only when it is an Integer32. A null or empty list, a
        /// null variable or data, or any other SNMP type gives null. Variables after the first are
        /// ignored.
        /// </summary>
        private Integer32 GetResponseInteger32(IList<Variable> responseVariableList)
        {
            if (responseVariableList == null)
            {
                return null;
            }
            if (responseVariableList.Count < 1)
            {
                return null;
            }
            Variable variable = responseVariableList[0];
            if (variable == null)
            {
                return null;
            }
            ISnmpData data = variable.Data;
            if (data == null)
            {
                return null;
            }
            if (data.TypeCode != SnmpType.Integer32)
            {
                return null;
            }
            return data as Integer32;
        }
        #endregion
    }
}
