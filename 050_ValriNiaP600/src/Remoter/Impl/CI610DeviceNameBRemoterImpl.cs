/*
 * Writes a new device name to a remote SNMP agent inside a task built from the TT types, and
 * records the outcome as a status string on that task. UpdateDeviceName reads IPAddress and
 * DeviceName from the JSON argument and creates a task instance holding a UI worker, which builds
 * a DeviceNameBTaskPage, and a main worker. It runs the task, then works while holding the lock
 * that TTLockHelper returns for it. Under the lock, EncodingDeviceName produces the ASCII form of
 * the name, GetRequestVariableList wraps it in a one-variable SNMPv2c Set, and
 * UnpackResponseVariableList reads the reply back for comparison.
 */
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using NLog;
using Nunycode;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using TorvoLin.Common.TATK;
using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Remoter.Impl
{
    [AppService(Name = "CI610DeviceNameBRemoter", Type = typeof(ICI610DeviceNameBRemoter))]
    public class CI610DeviceNameBRemoterImpl : ICI610DeviceNameBRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        #region ICI610DeviceNameBRemoter接口方法

        /// <summary>
        /// Returns nothing; the outcome is reported only through taskInstance.UpdateStatus as
        /// "Succeed", "Failed" or "Error". A null argument or a missing or empty IPAddress returns
        /// before any task is created.
        /// </summary>
        public void UpdateDeviceName(JToken param)
        {
            log.Debug("修改设备名称...");

            do
            {
                if (param == null)
                {
                    break;
                }

                string _IPAddress = param.Value<String>("IPAddress");
                if (String.IsNullOrEmpty(_IPAddress))
                {
                    break;
                }

                // DeviceName may be absent. It then reaches EncodingDeviceName as null, and the
                // request carries an empty string.
                string _DeviceName = param.Value<String>("DeviceName");

                ITTInstance taskInstance = new TTInstanceImpl();

                #region 创建用户操作界面
                ITTUIWorker taskUIWorker = new TTUIWorkerImpl();
                taskUIWorker.OnCreateUI = () => { return new DeviceNameBTaskPage(); };
                taskInstance.AddObject(taskUIWorker);
                #endregion 创建用户操作界面

                #region 主执行体
                ITTMainWorker taskWorker = new TTMainWorkerImpl();
                taskInstance.AddObject(taskWorker);
                #endregion 主执行体

                // The task is run before its lock is requested. When no lock object comes back,
                // the task is shut down and nothing is sent to the device.
                taskInstance.Run();

                object taskLock = TTLockHelper.GetTaskLock(taskInstance);
                if (taskLock == null)
                {
                    taskInstance.Shutdown();
                    break;
                }

                lock (taskLock)
                {

                    // Set to false only after Set returns. An invalid address or a Set exception
                    // therefore jumps to End with this still true, and the status becomes "Error".
                    bool throwError = true;
                    #region 执行任务
                    // 检测远程设备，并获取IP地址
                    IPAddress ipAddress = null;
                    try
                    {
                        // Parse throws on anything but a literal IPv4 or IPv6 address; the log
                        // line records the whole JSON argument.
                        ipAddress = IPAddress.Parse(_IPAddress);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", param);
                        goto End;
                    }

                    string _deviceName = this.EncodingDeviceName(_DeviceName);
                    IList<Variable> variableList = this.GetRequestVariableList(_deviceName);
                    IList<Variable> responseList = null;
                    try
                    {
                        // SNMPv2c Set to agent port 161, using the community from
                        // SNMPSettings.Community and a 3000 ms timeout. A timeout or an error
                        // reply arrives as an exception.
                        responseList = Messenger.Set(VersionCode.V2,
                                    new IPEndPoint(ipAddress, 161),
                                    new OctetString(SNMPSettings.Community),
                                    variableList,
                                    3000);
                    }
                    catch (Exception e)
                    {
                        log.Error(e, "设备名称修改失败");
                        goto End;
                    }

                    throwError = false;

                    String _responseDeviceName = this.UnpackResponseVariableList(responseList);
                    // Compares the name read back from the reply with the encoded name that was
                    // sent, not the caller's original text. For example, an encoded "lab-1" echoed
                    // back as "lab-1" gives Succeed. A reply whose value is not an octet string
                    // unpacks to null and gives Failed.
                    if (_deviceName == _responseDeviceName)
                    {
                        taskInstance.UpdateStatus("Succeed");
                    }
                    else
                    {
                        taskInstance.UpdateStatus("Failed");
                    }
                // Reached both after a normal result and by goto from the two catch blocks, so the
                // Error status is set in one place.
                End:
                    #endregion 执行任务
                    if (throwError)
                    {
                        taskInstance.UpdateStatus("Error");
                    }
                }

            } while (false);
            log.Debug("修改完成");
        }

        /// <summary>
        /// Returns null for a null or empty name. A name already starting with the Punycode prefix
        /// xn-- is kept as it is, without the length cut. Any other name goes through
        /// Punycode.ToAscii, and the result is cut to at most 32 characters; for example, a
        /// 40-character ASCII form keeps its first 32.
        /// </summary>
        private string EncodingDeviceName(string param)
        {
            string result_devName = null;
            do
            {
                if (String.IsNullOrEmpty(param))
                {
                    break;
                }

                if (param.StartsWith("xn--"))
                {
                    result_devName =  param;
                }
                else
                {
                    string _devname = Punycode.ToAscii(param);
                    if (String.IsNullOrEmpty(_devname))
                    {
                        break;
                    }
                    string __devname = _devname;
                    if (_devname.Length > 32)
                    {
                        __devname = _devname.Substring(0, 32);
                    }

                    if (String.IsNullOrEmpty(__devname))
                    {
                        break;
                    }
                    result_devName = __devname;
                }

            } while (false);

            return result_devName;
        }

        /// <summary>
        /// Builds the single variable for the Set by pairing the fixed OID with the name as an
        /// OctetString; a null or empty name is sent as an empty string.
        /// </summary>
        private IList<Variable> GetRequestVariableList(string param)
        {
            List<Variable> vairableList = new List<Variable>();
            string method_string = "1.3.6.1.4.1.99619.3.1.1";
            ObjectIdentifier method_oid = new ObjectIdentifier(method_string);

            OctetString _octetString = null;
            if (String.IsNullOrEmpty(param))
            {
                _octetString = new OctetString("");
            }
            else
            {
                _octetString = new OctetString(param);
            }

            Variable variable = new Variable(method_oid, _octetString);

            vairableList.Add(variable);

            return vairableList;
        }

        /// <summary>
        /// Returns the first variable's value as UTF-8 text only when the value is an OctetString.
        /// A null or empty list, a null variable or value, or any other type gives null.
        /// </summary>
        private string UnpackResponseVariableList(IList<Variable> param)
        {
            string result_devName = null;
            do
            {
                if (param == null)
                {
                    break;
                }

                if(param.Count < 1)
                {
                    break;
                }

                Variable variable = param[0];
                if(variable == null)
                {
                    break;
                }

                ISnmpData data = variable.Data;
                if(data == null)
                {
                    break;
                }

                // The type code is checked before the cast, so only a value whose type code is
                // OctetString goes on to be read as text.
                SnmpType type = data.TypeCode;
                if(type != SnmpType.OctetString)
                {
                    break;
                }

                OctetString octetString = data as OctetString;
                if (octetString == null)
                {
                    break;
                }
                result_devName = octetString.ToString(Encoding.UTF8);

            } while (false);
            return result_devName;
        }

        #endregion ICI610DeviceNameBRemoter接口方法
    }
}
