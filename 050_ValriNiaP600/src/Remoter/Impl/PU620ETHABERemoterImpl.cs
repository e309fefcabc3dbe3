/*
 * Changes a remote device's default gateway through one SNMPv1 Set and verifies the echo.
 * UpdateGateway reads the device to contact and the new gateway from a JSON token, then sends the
 * gateway as an SNMP IpAddress value. It succeeds only if the reply names the same OID and echoes
 * the same four bytes. Every other outcome logs and returns false through the end label.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Lextm.SharpSnmpLib.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lextm.SharpSnmpLib;

namespace ValriNia.P600.Remoter.Impl {
	[Obsolete]
	public class PU620ETHABERemoterImpl : IPU620ETHABERemoter {

		/// <summary>
		/// Default logger for PU620ETHABERemoterImpl
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		public bool UpdateGateway(JToken param) {
			log.Debug("修改网关...");
			bool ret = false;
			if (param == null) {
				goto end;
			}
			// The device to contact; the gateway to write comes from ETH.Gateway.
			string ipAddress = param.Value<string>("IPAddress");
			if (string.IsNullOrEmpty(ipAddress)) {
				goto end;
			}
			IPAddress iPAddress = null;
			try {
				iPAddress = IPAddress.Parse(ipAddress);
			} catch (Exception ex) {
				log.Error(ex, "远程设备的IP地址不合法: IPAddress: {0}", ipAddress);
				goto end;
            }

            string gateway_p = null;
            JToken ethToken = param["ETH"];
            if (ethToken != null) {
                gateway_p = ethToken.Value<string>("Gateway");
            }
			if (string.IsNullOrEmpty(gateway_p)) {
				gateway_p = "0.0.0.0";
			}
			IPAddress gateway = null;
			try {
				gateway = IPAddress.Parse(gateway_p);
			} catch (Exception ex) {
				log.Error(ex, "网关不合法: Gateway: {0}", gateway_p);
				goto end;
			}
			byte[] bytes_1 = gateway.GetAddressBytes();
            if (bytes_1 == null) {
                goto end;
            }
            // IPv6 text gives 16 bytes and ends here without sending.
            if (bytes_1.Length != 4) {
                goto end;
            }
            // bytes_2 keeps the sent gateway for the byte comparison with the reply.
            byte[] bytes_2 = new byte[4];
			bytes_2[0] = bytes_1[0];
			bytes_2[1] = bytes_1[1];
			bytes_2[2] = bytes_1[2];
			bytes_2[3] = bytes_1[3];
            ISnmpData iSnmpData = new IP(bytes_2);
            if (iSnmpData == null) {
                goto end;
            }
			string method_requst_str = "1.3.6.1.4.1.99619.2.2.2.5";
			ObjectIdentifier variableName = new ObjectIdentifier(method_requst_str);
			IList<Variable> resultList = null;
			try {
				// SNMPv1 to port 161 with a 1000 ms timeout; a thrown exception becomes false.
				resultList = Messenger.Set(VersionCode.V1, new IPEndPoint(iPAddress, 161), new OctetString(SNMPSettings.Community), new List<Variable> {
				new Variable(variableName, iSnmpData)
				}, 1000);
			} catch (Exception ex) {
				log.Error(ex, "网关设置失败");
				goto end;
			}
			if (resultList == null) {
				log.Error("网关设置失败1");
				goto end;
			}
			if (resultList.Count < 1) {
				log.Error("网关设置失败2");
				goto end;
			}
			Variable v = resultList[0];
			if (v == null) {
				log.Error("网关设置失败3");
				goto end;
			}
			ObjectIdentifier vid = v.Id;
			if (vid == null) {
				log.Error("无法获取响应的请求方法");
				goto end;
			}
			string method_response_str = vid.ToString();
			if (string.IsNullOrEmpty(method_response_str)) {
				log.Error("无法获取响应方法的字符串");
				goto end;
			}
			if (method_response_str != method_requst_str) {
				log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", method_requst_str, method_response_str);
				goto end;
			}

			ISnmpData responseData = v.Data;
			if (responseData == null) {
				log.Error("无法获取响应数据");
				goto end;
			}
			// Only an IpAddress reply gives bytes; other data types give null.
			byte[] bytes = (responseData as IP)?.GetRaw();
			if (bytes == null) {
				log.Error("无法获取响应数据字节数组");
				goto end;
			}
			// count drives both the debug log and the four-byte check; e.g. bytes 192,168,1,1 log
			// as "ResponseDataByteArray: [192, 168, 1, 1]".
			int count = bytes.Length;
			StringBuilder logsb = new StringBuilder("ResponseDataByteArray: [");
			if (count > 0) {
				for (int i = 0; i < count; i++) {
					if (i > 0) {
						logsb.Append(", ");
					}
					logsb.Append(bytes[i].ToString());
				}
			}
			logsb.Append("]");
			log.Debug(logsb.ToString());

			// A reply of other than four bytes is rejected before comparing, which keeps bytes[i]
			// in range.
			if (count != 4) {
				log.Error("响应数据字节数组长度异常: ResponseDataByteArrayLength: {0}", count);
				goto end;
			}
			bool isEQ = true;
			// Compares byte for byte against the sent value; the first difference stops the loop
			// and fails.
			for (int i = 0; i < 4; i++) {
				byte b1 = bytes_2[i];
				byte b2 = bytes[i];
				if (b1 == b2) {
				} else {
					isEQ = false;
					break;
				}
			}
			if (isEQ) {
				ret = true;
				goto end;
			} else {
				log.Error("网关修改失败");
				goto end;
			}

		end:
			log.Debug("修改完成");
			return ret;
		}

	}

}
