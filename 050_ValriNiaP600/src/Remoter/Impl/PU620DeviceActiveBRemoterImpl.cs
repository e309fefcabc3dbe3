/*
 * Activates a device by writing a code to it over SNMP and then reading the device's state back
 * through the GetStatus service. Activate shows a task page, takes the task's lock and sends one
 * SNMPv2c SET. It accepts the reply only if the device echoes the exact code. It then waits five
 * seconds and requests "/Remoter/Device/Active/PU620/GetStatus" with ShowUI off. The task ends as
 * "Succeed" or "Failed", depending on whether the returned Code matches. Every earlier failure
 * sets it to "Error".
 */
using System;
using System.Collections.Generic;
using System.Net;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU620DeviceActiveBRemoter", Type = typeof(IPU620DeviceActiveBRemoter))]
    public class PU620DeviceActiveBRemoterImpl : IPU620DeviceActiveBRemoter
    {
        /// <summary>
        /// Injected through AppResource. It must be set before Activate reaches the status request,
        /// because it is used without a null check.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        private static Logger log = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// 激活设备。
        /// </summary>
        /// <param name="param">参数。
        /// <list type="table"><listheader><term>IPAddress</term></listheader><description>待激活的设备的IP地址</description></list>
        /// <list type="table"><listheader><term>Code</term></listheader><description>激活码</description></list>
        /// </param>
        /// <returns><para><see cref="IPU620DeviceActiveAARemoter.GetStatus(JToken)"/>的返回结果</para></returns>
        public JToken Activate(JToken param)
        {
            log.Debug("激活设备状态...");
            // Holds the GetStatus result. It stays null when the param is null, IPAddress or Code
            // is empty, no lock is available, or any step before the status request fails.
            JToken statusJToken = null;
            if ((param != null))
            {
                string ipAddress = param.Value<string>("IPAddress");
                if (!string.IsNullOrEmpty(ipAddress))
                {
                    string code = param.Value<string>("Code");
                    if (!string.IsNullOrEmpty(code))
                    {
                        // Unlike GetStatus, the UI worker is always added here, so activation
                        // always shows its task page.
                        ITTInstance taskInstance = new TTInstanceImpl();
                        ITTUIWorker uiWorker = new TTUIWorkerImpl();
                        uiWorker.OnCreateUI = () => new DeviceActiveBTaskPage();
                        taskInstance.AddObject(uiWorker);

                        ITTMainWorker mainWorker = new TTMainWorkerImpl();
                        taskInstance.AddObject(mainWorker);
                        taskInstance.Run();

                        object lockObj = TTLockHelper.GetTaskLock(taskInstance);
                        if ((lockObj != null))
                        {
                            lock (lockObj)
                            {
                                bool error = true;
                                // The do/while(false) block serves as a breakable block; each
                                // break skips the status read and leaves error true.
                                do
                                {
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
                                        // Writes the code as a UTF-8 octet string to OID suffix .5
                                        // on UDP port 161, with a 3000 ms timeout; this is the
                                        // same OID that GetActiveCode reads.
                                        variables = Messenger.Set(VersionCode.V2, new IPEndPoint(ipAddr, 161), new OctetString("sytavik"), new List<Variable>() { new Variable(new ObjectIdentifier("1.3.6.1.4.1.99619.2.6.6.5"), new OctetString(code, System.Text.Encoding.UTF8)) }, 3000);
                                    }
                                    catch (Exception exp)
                                    {
                                        log.Error(exp, "无法激活设备");
                                        break;
                                    }

                                    if (variables == null) break;

                                    if (variables.Count < 1) break;

                                    Variable variable = variables[0];
                                    if (variable == null) break;

                                    ISnmpData data = variable.Data;
                                    if (data == null) break;

                                    SnmpType type = data.TypeCode;
                                    if (type != SnmpType.OctetString) break;

                                    OctetString octetString = data as OctetString;
                                    if (octetString == null) break;

                                    string activeCode = octetString.ToString(System.Text.Encoding.UTF8);
                                    if (string.IsNullOrEmpty(activeCode)) break;

                                    // The reply must be a non-empty OctetString equal to the sent
                                    // code, compared exactly and case-sensitively. Anything else
                                    // counts as a failed write.
                                    if (code != activeCode) break;

                                    // Waits five seconds before reading back, while still holding
                                    // the task lock. The nested call passes ShowUI false so it
                                    // does not open a second page.
                                    System.Threading.Thread.Sleep(5000);
                                    log.Debug("调用远程任务模块获取设备激活状态");
                                    JObject getParam = new JObject();
                                    getParam["IPAddress"] = ipAddress;
                                    getParam["ShowUI"] = false;
                                    this.ServerClient.CreateRequest("/Remoter/Device/Active/PU620/GetStatus", getParam)
                                        .Success(statusObject =>
                                                 {
                                                     log.Debug("远程任务模块成功获取设备激活状态");
                                                     statusJToken = statusObject as JToken;
                                                 })
                                        .Error(ex =>
                                               {
                                                   log.Error(ex, "远程任务模块未能成功获取设备激活状态");
                                               })
                                        .Request();
                                    // error is cleared whenever any status object arrives. The
                                    // task is "Succeed" only if the returned Code equals the sent
                                    // code. An "Unenabled" reply has no Code, so it ends as
                                    // "Failed".
                                    if ((statusJToken != null))
                                    {
                                        error = false;
                                        string localCode = statusJToken.Value<string>("Code");
                                        if ((localCode == code))
                                            taskInstance.UpdateStatus("Succeed");
                                        else
                                            taskInstance.UpdateStatus("Failed");
                                    }
                                } while (false);

                                if ((error == true))
                                    taskInstance.UpdateStatus("Error");
                            }
                        }
                        else
                            taskInstance.Shutdown();
                    }
                }
            }

            log.Debug("激活完成");
            // Returns the object produced by GetStatus, so it has the same shape, or null as
            // described above.
            return statusJToken;
        }
    }
}
