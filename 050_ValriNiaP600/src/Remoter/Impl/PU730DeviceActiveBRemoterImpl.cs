/*
 * Writes an activation code to a device over SNMP v2 and, once the device echoes the code back,
 * asks the event server for the device's activation status. Activate starts a task instance with a
 * page, takes its lock, sets the code, waits five seconds and then requests the PU730 status route
 * with ShowUI false. The task ends Succeed or Failed depending on whether the returned Code
 * matches the sent code. It ends Error when the address, the set, the echo check or the status
 * request fails.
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
using System.Data;
using System.Net;
using System.Text;

using TorvoLin.P600.DCP;
using TorvoLin.Common.TATK;

using System.Web;
using System.Xml.Serialization;
using System.Threading;
using System.Net.Sockets;
using ICSharpCode.SharpZipLib.Zip;
using Renci.SshNet;
using System.Windows.Forms;
using System.Xml.Xsl;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "PU730DeviceActiveBRemoter", Type = typeof(IPU730DeviceActiveBRemoter))]
    public class PU730DeviceActiveBRemoterImpl
        : IPU730DeviceActiveBRemoter
    {
        /// <summary>
        /// The injected event server client, used only to request the device status after
        /// activation.
        /// </summary>
        [AppResource]
        public IEventServerClient ServerClient;

        /// <summary>
        /// Needs non-empty IPAddress and Code strings in param. It returns the status JToken
        /// received from the server, or null on missing input or any failure.
        /// </summary>
        public JToken Activate(JToken param)
        {
            log.Debug("激活设备状态...");

            JToken statusJToken = null;

            do
            {
                if (param == null) break;

                string ipAddress = param.Value<string>("IPAddress");
                if (string.IsNullOrEmpty(ipAddress)) break;

                string code = param.Value<string>("Code");
                if (string.IsNullOrEmpty(code)) break;

                ITTInstance taskInstance = new TTInstanceImpl();

                ITTUIWorker uiWorker = new TTUIWorkerImpl();
                uiWorker.OnCreateUI = () => new DeviceActiveBTaskPage();
                taskInstance.AddObject(uiWorker);

                ITTMainWorker mainWorker = new TTMainWorkerImpl();
                taskInstance.AddObject(mainWorker);

                taskInstance.Run();

                object taskLock = TTLockHelper.GetTaskLock(taskInstance);

                // If no lock object is obtained, the started task is shut down and null is
                // returned without touching the device.
                if (taskLock == null)
                {
                    taskInstance.Shutdown();
                    break;
                }

                lock (taskLock)
                {
                    // Starts as true so that every break before a status arrives leaves the task
                    // marked Error.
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
                            log.Error(ex, $"IP地址不合法: IPAddress: {ipAddress}");
                            break;
                        }

                        IList<Variable> variables = null;
                        try
                        {
                            // Sets the code as a UTF-8 OctetString under a single identifier with
                            // a 3000 ms timeout on port 161. The returned list holds the variable
                            // bindings from the device's response.
                            variables = Messenger.Set(
                                VersionCode.V2,
                                new IPEndPoint(ipAddressEx, 161),
                                new OctetString("sytavik"),
                                new List<Variable>()
                                {
                                    new Variable(
                                        new ObjectIdentifier("1.3.6.1.4.1.99619.4.6.6.5"), //Active
                                        new OctetString(code, Encoding.UTF8)),
                                },
                                3000);
                        }
                        catch (Exception ex)
                        {
                            log.Error(ex, $"无法激活设备");
                            break;
                        }

                        if (variables is null) break;

                        if (variables.Count < 1) break;

                        Variable firstVariable = variables[0];
                        if (firstVariable == null) break;

                        ISnmpData snmpData = firstVariable.Data;
                        if (snmpData == null) break;

                        var snmpType = snmpData.TypeCode;
                        // Only an OctetString reply is accepted; any other type ends with the task
                        // marked Error.
                        if (snmpType != SnmpType.OctetString) break;

                        var octetString = snmpData as OctetString;
                        if (octetString == null) break;

                        var activeCode = octetString.ToString(Encoding.UTF8);

                        if (string.IsNullOrEmpty(activeCode)) break;

                        // The code must come back exactly, as an ordinal string comparison,
                        // otherwise the attempt ends as Error without a status query.
                        if (code != activeCode) break;

                        // Holds the task lock and blocks this thread for five seconds before the
                        // status request is made.
                        Thread.Sleep(5000);

                        log.Debug("调用远程任务模块获取设备激活状态");

                        JToken jsonJToken = new JObject();
                        jsonJToken["IPAddress"] = ipAddress;
                        jsonJToken["ShowUI"] = false; //激活后查询直接在下面显示信息,不再要界面显示

                        // statusJToken is checked right after Request() returns, so it is non-null
                        // only if the Success callback has run by then. An Error callback leaves
                        // it null, which marks the task Error.
                        this.ServerClient.
                            CreateRequest("/Remoter/Device/Active/PU730/GetStatus", jsonJToken).
                            Success(statusObject => {
                                log.Debug("远程任务模块成功获取设备激活状态");
                                statusJToken = (statusObject as JToken);
                            }).
                            Error(ex => {
                                log.Error(ex, "远程任务模块未能成功获取设备激活状态");
                            }).
                            Request();

                        if (statusJToken is null) break;

                        // Once a status has arrived the outcome is never Error: Succeed requires
                        // the status's Code to equal the sent code, and anything else, including a
                        // missing Code, gives Failed.
                        isTaskError = false;

                        var resultCode = statusJToken.Value<string>("Code");
                        if (resultCode == code)
                        {
                            taskInstance.UpdateStatus("Succeed");
                        }
                        else
                        {
                            taskInstance.UpdateStatus("Failed");
                        }

                        taskInstance = null;

                    } while (false);

                    if (isTaskError) taskInstance.UpdateStatus("Error");
                }

            } while (false);

            log.Debug("激活完成");

            return statusJToken;
        }

        private static NLog.Logger log = LogManager.GetCurrentClassLogger();
    }
}
