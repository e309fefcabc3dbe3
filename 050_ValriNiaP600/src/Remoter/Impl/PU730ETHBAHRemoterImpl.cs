/*
 * Reads a device's network port name over SNMP v2c. GetName parses the device address and builds a
 * one-variable GET request for a fixed object identifier. It sends the request to UDP port 161
 * with the community from SNMPSettings and a 3000 ms timeout, then decodes the first returned
 * value as UTF-8 text. Failures are logged and returned as a JSON result with Error true and Name
 * null instead of being thrown.
 */
using Mimevan.Tools.App;
using Mimevan.Tools.Bus.Local;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace ValriNia.P600.Remoter.Impl
{
    /// <summary>
    /// Registered under the name PU730ETHBAHRemoter, the name the G remoter's ETHHService field
    /// requests through AppResource.
    /// </summary>
    [AppService(Name = "PU730ETHBAHRemoter", Type = typeof(IPU730ETHBAHRemoter))]
    public class PU730ETHBAHRemoterImpl : IPU730ETHBAHRemoter
    {
        private static Logger log = LogManager.GetCurrentClassLogger();

        #region IPU730ETHBAHRemoter 成员方法

        /// <summary>
        /// 获取名字
        /// </summary>
        /// <param name="param">远程设备的IPv4地址</param>
        /// <returns>
        /// Boolean? Error
        /// string Name 名字
        /// </returns>
        public JToken GetName(string param)
        {
            log.Debug("获取网络端口名称...");

            bool error = true;
            string name = null;

            JToken result;

            while (true)
            {
                //解析IPv4地址
                if (string.IsNullOrEmpty(param))
                {
                    break;
                }

                //将IPv4地址解析成System.Net.IPAddress
                IPAddress ipAddress = null;
                // IPAddress.Parse throws FormatException on text that is not an address. The
                // exception is caught and logged, and the method returns an error result.
                try
                {
                    ipAddress = IPAddress.Parse(param);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", new object[] { param });
                    break;
                }

                //将请求的对象转化成变量列表
                IList<Variable> requestVariableList = GetRequestVariableList();

                //发送请求
                IList<Variable> responseVariableList = null;

                try
                {
                    // Messenger.Get blocks until a reply arrives or 3000 ms pass. A timeout or
                    // failed exchange surfaces as an exception, caught below.
                    responseVariableList = Messenger.Get(VersionCode.V2, new IPEndPoint(ipAddress, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
                }
                catch (Exception ex)
                {
                    log.Error(ex, "网络端口名称获取失败");
                    break;
                }

                // Error only records that the request completed. Name can still come back null
                // when the reply's first value is missing or is not an OctetString.
                error = false;

                //从响应的变量列表中解包获取数据
                name = UnpackResponseVariableList(responseVariableList);

                break;
            }

            result = new JObject();
            result["Error"] = error;
            result["Name"] = name;

            log.Debug("获取完成");

            return result;
        }

        #endregion

        #region 辅助方法

        /// <summary>
        /// 将请求的对象转化成变量列表
        /// </summary>
        /// <returns>
        /// 变量列表
        /// </returns>
        private IList<Variable> GetRequestVariableList()
        {
            // A GET variable carries no value, so its data is null and only the identifier tells
            // the agent what to read.
            List<Variable> result = new List<Variable>();

            //将地址字符串装换成Lextm.SharpSnmpLib.ObjectIdentifier
            string identifierAddress = "1.3.6.1.4.1.99619.4.2.3.1";
            ObjectIdentifier identifier = new ObjectIdentifier(identifierAddress);

            //构建变量
            Variable variable = new Variable(identifier, null);

            //配置数据
            result.Add(variable);

            return result;
        }

        /// <summary>
        /// 从响应的变量列表中解包获取数据
        /// </summary>
        /// <param name="param">响应的变量列表</param>
        /// <returns>
        /// 名字
        /// </returns>
        private string UnpackResponseVariableList(IList<Variable> param)
        {
            string result = null;

            // Every check breaks out with a null result. A null list, an empty list, a null first
            // variable, null data or a non-OctetString type all yield a null name.
            while (true)
            {
                if (param == null)
                {
                    break;
                }

                if (param.Count < 1)
                {
                    break;
                }

                Variable variable = param[0];
                if (variable == null)
                {
                    break;
                }

                ISnmpData data = variable.Data;
                if (data == null)
                {
                    break;
                }

                SnmpType responseDataType = data.TypeCode;
                if (responseDataType != SnmpType.OctetString)
                {
                    break;
                }

                // TypeCode is checked first, and the as-cast then confirms the runtime type before
                // ToString is called.
                OctetString responseData = data as OctetString;
                if (responseData == null)
                {
                    break;
                }

                // The octets are decoded as UTF-8, so the bytes 65 and 66 give "AB". Only the
                // first variable of the reply is read.
                result = responseData.ToString(Encoding.UTF8);

                break;
            }

            return result;
        }

        #endregion
    }
}
