/*
 * Activates a CI610 device over SNMP, then reads back its activation status through the event bus.
 * Activate builds a task that has a UI worker showing DeviceActiveBTaskPage and a main worker,
 * runs it, and does all device work while holding the task's lock. It writes the code with an SNMP
 * v2 Set and checks that the device echoes the same code. It then waits and requests the status
 * from the remote GetStatus route, marking the task Succeed or Failed by comparing the returned
 * Code. Any failed check jumps to lockEnd, and the method returns whatever status token it has, or
 * null if it has none.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Registered as an app service under the ICI610DeviceActiveBRemoter name and interface, so
    /// callers resolve it by that name and type.
    /// </summary>
    [AppService(Name = "CI610DeviceActiveBRemoter",
        Type = typeof(ICI610DeviceActiveBRemoter))]
    public class CI610DeviceActiveBRemoterImpl :
        ICI610DeviceActiveBRemoter
    {
        private static Logger log =
            LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Injected event-bus client used to call the remote GetStatus route; it must be set before
        /// Activate reaches the status step.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Expects param to hold IPAddress and Code strings; returns the status token from the
        /// remote call, or null when any input or step fails.
        /// </summary>
        public JToken Activate(JToken param)
        {
            log.Debug("激活设备状态...");
            // Stays null on every early exit, so a null return means the activation status was not
            // obtained.
            JToken statusJToken =
                null;

            if (param != null)
            {
                string ipAddress =
                    param.Value<string>("IPAddress");
                if (!string.IsNullOrEmpty(ipAddress))
                {
                    string code =
                        param.Value<string>("Code");
                    if (!string.IsNullOrEmpty(code))
                    {
                        ITTInstance task =
                            new TTInstanceImpl();
                        #region 用户界面工人

                        ITTUIWorker uiWorker =
                            new TTUIWorkerImpl();
                        uiWorker.OnCreateUI =
                            () => new DeviceActiveBTaskPage();
                        task.AddObject(uiWorker);

                        #endregion

                        #region 主工人

                        ITTMainWorker mainWorker =
                            new TTMainWorkerImpl();
                        task.AddObject(mainWorker);

                        #endregion

                        // The task is started before its lock is taken, because the lock object is
                        // obtained from the running task.
                        task.Run();

                        object taskLock =
                            TTLockHelper.GetTaskLock(task);
                        // Without a lock object the task is shut down and the method returns null
                        // without touching the device.
                        if (taskLock == null)
                        {
                            task.Shutdown();
                            goto end;
                        }

                        // Every jump to lockEnd stays inside this block, so the lock is released
                        // on all paths.
                        lock (taskLock)
                        {
                            bool statusChange =
                                false;

                            #region 设置设备

                            IPAddress ipAddr = null;
                            try
                            {
                                // Parse throws on malformed text; the exception is logged and the
                                // device step ends.
                                ipAddr = IPAddress.Parse(ipAddress);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "IP地址不合法: " + "IPAddress: " + ipAddress);
                                goto lockEnd;
                            }

                            IList<Variable> activedIP =
                                null;
                            try
                            {
                                // Sends one SNMP v2 Set to port 161 with the code encoded as a
                                // UTF-8 OctetString and waits up to 3000 ms; a timeout or error
                                // surfaces as an exception here.
                                activedIP = Messenger.Set(
                                    VersionCode.V2,
                                    new IPEndPoint(ipAddr, 161),
                                    new OctetString("sytavik"),
                                    new List<Variable>()
                                    {
                                        new Variable(
                                            new ObjectIdentifier("1.3.6.1.4.1.99619.3.6.6.5"),
                                            new OctetString(code, Encoding.UTF8))
                                    },
                                    3000);
                            }
                            catch (Exception ex)
                            {
                                log.Error(ex, "无法激活设备");
                                goto lockEnd;
                            }

                            // Activation is accepted only when the reply's first variable is a
                            // non-empty UTF-8 OctetString equal to the sent code; a missing,
                            // wrong-typed or different value ends the method without a status
                            // update.
                            if (activedIP != null)
                            {
                                if (activedIP.Count < 1)
                                    goto lockEnd;

                                Variable firstActivedIP =
                                    activedIP[0];
                                if (firstActivedIP == null)
                                    goto lockEnd;

                                ISnmpData firstActivedIPData =
                                    firstActivedIP.Data;
                                if (firstActivedIPData == null)
                                    goto lockEnd;

                                SnmpType firstActivedIPType =
                                    firstActivedIPData.TypeCode;
                                if (firstActivedIPType != SnmpType.OctetString)
                                    goto lockEnd;

                                OctetString firstActivedIPData2 =
                                    firstActivedIPData as OctetString;
                                if (firstActivedIPData2 == null)
                                    goto lockEnd;

                                string firstActivedIP2 =
                                    firstActivedIPData2.ToString(Encoding.UTF8);
                                if (string.IsNullOrEmpty(firstActivedIP2))
                                    goto lockEnd;

                                if (code != firstActivedIP2)
                                    goto lockEnd;
                            }
                            else
                                goto lockEnd;

                            #endregion

                            #region 获取激活状态

                            // Pauses five seconds before asking for status, and the task lock is
                            // held the whole time.
                            Thread.Sleep(5000);

                            log.Debug("调用远程任务模块获取设备激活状态");
                            JToken statusParam =
                                new JObject();
                            statusParam["IPAddress"] =
                                ipAddress;
                            // ShowUI false is sent to the remote status route together with the
                            // same IP address.
                            statusParam["ShowUI"] =
                                false;
                            ServerClient.CreateRequest("/Remoter/Device/Active/CI610/GetStatus",
                                statusParam).Success(statusObject =>
                                {
                                    log.Debug("远程任务模块成功获取设备激活状态");
                                    statusJToken =
                                        statusObject as JToken;
                                })
                                .Error(ex =>
                                {
                                    log.Error(ex, "远程任务模块未能成功获取设备激活状态");
                                })
                                .Request();

                            // statusJToken is assigned only in the Success callback, so a failed
                            // or unanswered request leaves it null and skips the status update.
                            if (statusJToken == null)
                                goto lockEnd;

                            statusChange =
                                false;

                            string statusCode =
                                statusJToken.Value<string>("Code");
                            // Succeed only when the Code in the returned status equals the code
                            // sent; any other value, including a missing Code, marks the task
                            // Failed.
                            if (statusCode == code)
                                task.UpdateStatus("Succeed");
                            else
                                task.UpdateStatus("Failed");
                            lockEnd:

                            #endregion

                            if (statusChange)
                            {
                                task.UpdateStatus("Error");
                            }
                        }
                    }
                }
            }
            end:;

            log.Debug("激活完成");
            // Returns the remote status token even when the task was marked Failed.
            return statusJToken;
        }
    }
}
