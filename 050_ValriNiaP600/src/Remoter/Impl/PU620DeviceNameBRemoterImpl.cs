/*
 * Renames a remote device over SNMP. UpdateDeviceName starts a task with UI and main workers and
 * then, under the task lock, encodes the requested name with Punycode, capped at 32 characters. It
 * sends the encoded name in a single SNMP v1 SET and compares the value the device echoes back
 * with what was sent. Equal values give Succeed and different values give Failed. An unparsable
 * address or a SET that throws gives Error. The helpers depend only on their arguments.
 */
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using NLog;
using Newtonsoft.Json.Linq;
using Nunycode;
using System;
using System.Collections.Generic;
using System.Net;
using TorvoLin.Common.TATK;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// IPU620DeviceNameBRemoter的实现类
    /// </summary>
    [AppService(Name = "PU620DeviceNameBRemoter", Type = typeof(IPU620DeviceNameBRemoter))]
    public class PU620DeviceNameBRemoterImpl : IPU620DeviceNameBRemoter
    {
        /// <summary>
        /// 对象的日志工具
        /// </summary>
        private static Logger log = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// 修改设备名称
        /// </summary>
        /// <param name="param">设备配置数据，格式如下：{ IPAddress: ‘192.168.1.200’，DeviceName: ‘PU620-20180999’ }</param>
        public void UpdateDeviceName(JToken param)
        {
            log.Debug("修改设备名称...");

            // 判断修改设备名称的参数是否正确
            if (param == null)
            {
                // A null parameter ends the call before any task or page is created.
                goto END;
            }

            // 获取远程主机IP地址
            string ipAddress = param.Value<string>("IPAddress");
            if (string.IsNullOrEmpty(ipAddress))
            {
                goto END;
            }

            // 获取设备名称
            string deviceName = param.Value<string>("DeviceName");

            // 创建任务实例
            ITTInstance instance = new TTInstanceImpl();

            // 创建并添加用户界面工作者
            ITTUIWorker ui = new TTUIWorkerImpl();
            // Unlike the channel-group page, this page keeps its own default cancel setting.
            ui.OnCreateUI = () => new DeviceNameBTaskPage();
            instance.AddObject(ui);

            // 创建并添加主任务工作者
            ITTMainWorker main = new TTMainWorkerImpl();
            instance.AddObject(main);

            // 运行任务实例
            instance.Run();

            // 获取任务实例执行锁
            object taskLock = TTLockHelper.GetTaskLock(instance);
            if (taskLock == null)
            {
                // Without a lock the task is shut down, and no status is reported.
                instance.Shutdown();
                goto END;
            }

            // systemReboot starts as true and is cleared only after Messenger.Set returns. Any
            // jump to ERROR before that point reports Error.
            lock (taskLock)
            {
                // 是否出现错误
                bool systemReboot = true;

                // 将IP地址解析为设备地址
                IPAddress hostAddress = null;
                try
                {
                    // A bad address is found before anything is sent, and leads to Error.
                    hostAddress = IPAddress.Parse(ipAddress);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", ipAddress);
                    goto ERROR;
                }

                // 对设备名称执行Punycode编码
                string encodedDeviceName = EncodingDeviceName(deviceName);

                // 创建重命名远程设备的请求变量集合
                IList<Variable> request = GetRequestVariableList(encodedDeviceName);

                // 执行重命名远程设备
                IList<Variable> result = null;
                try
                {
                    // This SET goes to UDP port 161 with a 3000 ms timeout. A timeout or an error
                    // reply throws, and that is reported as Error.
                    result = Messenger.Set(VersionCode.V1,
                        new IPEndPoint(hostAddress, 161),
                        new OctetString(SNMPSettings.Community),
                        request,
                        3000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "设备名称修改失败");
                    goto ERROR;
                }

                // 请求已完成，未出现错误
                systemReboot = false;

                // 解析响应变量集合
                string disconveredName = UnpackResponseVariableList(result);

                // 验证重命名远程设备结果
                if (encodedDeviceName == disconveredName)
                {
                    // The device is expected to echo the value it stored. A match means it
                    // accepted the encoded name unchanged.
                    instance.UpdateStatus("Succeed");
                }
                else
                {
                    instance.UpdateStatus("Failed");
                }

            ERROR:
                if (systemReboot == true)
                {
                    instance.UpdateStatus("Error");
                }
            }

        END:
            log.Debug("修改完成");
            return;
        }

        /// <summary>
        /// 将设备名称编码为PunyCode
        /// </summary>
        /// <param name="param">设备名称</param>
        /// <returns>设备名称的PunyCode，最长32个字符</returns>
        /// <remarks>
        /// 非ASCII字符将通过PunyCode编码，生成PunyCode字符串
        /// </remarks>
        private string EncodingDeviceName(string param)
        {
            // 编码后的设备ID
            string encodedDeviceName = null;

            // 验证设备ID是否存在
            if (string.IsNullOrEmpty(param))
            {
                // An empty name gives null, and GetRequestVariableList then sends an empty string.
                goto END;
            }

            // 验证设备名称是否已被PunyCode编码
            if (param.StartsWith("xn--"))
            {
                // A name that already starts with "xn--" is sent unchanged and is not cut to 32
                // characters.
                encodedDeviceName = param;
                goto END;
            }

            // 将设备名称编码为Punycode字符集字符串
            string tempStr = Punycode.ToAscii(param);
            // An ASCII-only name such as "PU620-20180999" comes back from ToAscii unchanged.
            // Non-ASCII names get a Punycode form.
            if (string.IsNullOrEmpty(tempStr))
            {
                goto ERROR;
            }

            string validStr = tempStr;
            // For example, a 40-character encoded name is cut to its first 32 characters.
            if (tempStr.Length > 32)
            {
                validStr = tempStr.Substring(0, 32);
            }

            if (string.IsNullOrEmpty(validStr))
            {
                goto ERROR;
            }
            else
            {
                encodedDeviceName = validStr;
            }

        ERROR:
        END:
            return encodedDeviceName;
        }

        /// <summary>
        /// 获取请求变量对象
        /// </summary>
        /// <param name="param">编码后的设备名称</param>
        /// <returns>请求变量对象</returns>
        private IList<Variable> GetRequestVariableList(string param)
        {
            // 请求变量对象
            List<Variable> result = new List<Variable>();

            // 请求变量对象的OID
            const string ObjectId = "1.3.6.1.4.1.99619.2.1.1";
            ObjectIdentifier oid = new ObjectIdentifier(ObjectId);
            
            // 请求变量对象的值
            OctetString data = null;
            // A null or empty name is sent as an empty OctetString, so a value is always written.
            if (string.IsNullOrEmpty(param))
            {
                data = new OctetString("");
            }
            else
            {
                data = new OctetString(param);
            }

            // 创建重命名远程设备的请求变量对象
            Variable request = new Variable(oid, data);

            // 创建重命名远程设备的请求变量集合
            result.Add(request);

            return result;
        }

        /// <summary>
        /// 解析响应变量集合
        /// </summary>
        /// <param name="param">响应变量集合</param>
        /// <returns>对象的解析结果</returns>
        private string UnpackResponseVariableList(IList<Variable> param)
        {
            string result = null;

            if (param == null)
            {
                goto END;
            }

            // Only the first variable is read, and any extra variables are ignored.
            if (param.Count < 1)
            {
                goto END;
            }

            // 获取响应变量对象
            Variable r = param[0];
            if (r == null)
            {
                goto END;
            }

            // 获取响应数据对象
            ISnmpData data = r.Data;
            if (data == null)
            {
                goto END;
            }

            // 从响应数据获取远程设备的名称
            SnmpType snmpType = data.TypeCode;
            // A reply that is not an OctetString yields null, and that null does not equal a
            // non-null encoded name, so the rename is reported as Failed.
            if (snmpType != SnmpType.OctetString)
            {
                goto END;
            }

            OctetString snmpStr = data as OctetString;
            if (snmpStr == null)
            {
                goto END;
            }
            // The bytes are decoded as UTF-8. The sent value is ASCII Punycode, so a faithful echo
            // compares equal.
            result = snmpStr.ToString(System.Text.Encoding.UTF8);

        END:
            return result;
        }
    }
}
