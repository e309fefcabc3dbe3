/*
 * Resets a PU620 device over SNMP, given its IP address as text. It creates and runs a task with a
 * report worker and a main worker. Then, under the task's lock, it sends a single SNMPv2 set
 * request and writes the result to the task as a status. A reply integer of 1 means "Succeed" and
 * other integers mean "Failed". "Error" is set for an unparsable address, a thrown request, or a
 * reply whose first variable is not an Integer32. An empty address skips everything except the
 * final log.
 */
using Mimevan.Tools.Bus.Local;
using System;
using System.Windows.Forms;
using NLog;
using System.Net;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU620TSNMPResetRemoter", Type = typeof(IPU620TSNMPResetRemoter))]
    public class PU620TSNMPResetRemoterImpl : IPU620TSNMPResetRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        public void ResetDevice(string param)
        {
            log.Debug("重置PU620设备...");

            // Every failed check breaks out of this do/while(false) to the closing debug log, so
            // that log is written on every path, including an empty address.
            do
            {
                if (string.IsNullOrEmpty(param))
                    break;

                ITTInstance instance = new TTInstanceImpl();

                ITTReportWorker reportWorker = new TTReportWorkerImpl();
                reportWorker.OnCreateReporter = () => new TSNMPRestartTaskPage();
                instance.AddObject(reportWorker);

                ITTMainWorker mainWorker = new TTMainWorkerImpl();
                instance.AddObject(mainWorker);

                instance.Run();

                // The task lock is requested after Run; without it the task is shut down and no
                // request is made.
                object taskLock = TTLockHelper.GetTaskLock(instance);
                if (taskLock == null)
                {
                    log.Error("无法获取任务的锁");
                    instance.Shutdown();
                    break;
                }

                lock (taskLock)
                {
                    // Stays true unless the reply passes all checks, so any early break below ends
                    // with the "Error" status.
                    bool isErrorOccur = true;

                    do
                    {
                        IPAddress ipAddr = null;
                        try
                        {
                            ipAddr = IPAddress.Parse(param);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "IP地址不合法: IPAddress: {0}", param);
                            break;
                        }

                        IList<Variable> result = null;
                        try
                        {
                            // SNMPv2 set sent to port 161 with a 3000 ms timeout, writing the
                            // integer 1 to a single OID; a timeout or transport failure throws and
                            // is caught below.
                            result = Messenger.Set(VersionCode.V2,
                                new IPEndPoint(ipAddr, 161),
                                new OctetString(SNMPSettings.Community),
                                new List<Variable> { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.2.6.5"), new Integer32(1)) },
                                3000);
                        }
                        catch (Exception e)
                        {
                            log.Error(e, "未能成功重启设备");
                            break;
                        }

                        if (result == null)
                            break;

                        if (result.Count < 1)
                            break;

                        Variable value = result[0];
                        if (value == null)
                            break;

                        ISnmpData data = value.Data;
                        if (data == null)
                            break;

                        SnmpType type = data.TypeCode;
                        if (type != SnmpType.Integer32)
                            break;

                        Integer32 iData = data as Integer32;
                        if (iData == null)
                            break;

                        isErrorOccur = false;
                        int status = iData.ToInt32();

                        // For example, a reply of 1 gives "Succeed" and a reply of 0 gives
                        // "Failed"; both are well-formed answers, so neither gives "Error".
                        if (status == 1)
                            instance.UpdateStatus("Succeed");
                        else
                            instance.UpdateStatus("Failed");
                    } while (false);

                    if (isErrorOccur)
                        instance.UpdateStatus("Error");
                }
            } while (false);

            log.Debug("设备正在重置");
        }
    }
}
