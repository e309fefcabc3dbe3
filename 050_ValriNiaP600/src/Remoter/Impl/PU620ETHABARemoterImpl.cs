/*
 * Changes the MAC address of a remote device over SNMP and confirms the change from the reply.
 * UpdateMACAddress reads the device address and the new MAC text from a JSON token. It sends one
 * SNMPv1 Set of that text as a UTF-8 octet string, then checks that the reply carries the same OID
 * and echoes the same text. Each failed check logs and jumps to the shared end label, so bad input
 * or a missing reply gives false.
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
	public class PU620ETHABARemoterImpl : IPU620ETHABARemoter {

		/// <summary>
		/// Default logger for PU620ETHABARemoterImpl
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Expects a token shaped like { IPAddress, ETH: { MACAddress } }; the top-level IPAddress
		/// names the device to contact, not a value to write.
		/// </summary>
		public bool UpdateMACAddress(JToken param) {
			log.Debug("修改MAC地址...");
			bool ret = false;
			if (param == null) {
				goto end;
			}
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

			string macAddress_str = null;
			JToken ethToken = param["ETH"];
			if (ethToken != null) {
				macAddress_str = ethToken.Value<string>("MACAddress");
			}
			// A missing ETH block or an empty MACAddress falls back to the fixed default below, so
			// a Set is still sent.
			if (string.IsNullOrEmpty(macAddress_str)) {
				macAddress_str = "6A:69:75:18:68:D4";
			}
			
			string method_requst_str = "1.3.6.1.4.1.99619.2.2.2.7";
			ObjectIdentifier variableName = new ObjectIdentifier(method_requst_str);
			IList<Variable> resultList = null;

			try {
				// SNMPv1 on port 161 with a 1000 ms timeout; a timeout or transport error surfaces
				// as an exception and becomes a false result.
				resultList = Messenger.Set(VersionCode.V1, new IPEndPoint(iPAddress, 161), new OctetString(SNMPSettings.Community), new List<Variable> {
				new Variable(variableName, new OctetString(macAddress_str, Encoding.UTF8))
				}, 1000);
			} catch (Exception ex) {
				log.Error(ex, "MAC地址设置失败");
				goto end;
			}
			if (resultList == null) {
				log.Error("MAC地址设置失败1");
				goto end;
			}
			if (resultList.Count < 1) {
				log.Error("MAC地址设置失败2");
				goto end;
			}
			Variable v = resultList[0];
			if (v == null) {
				log.Error("MAC地址设置失败3");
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
			// Ordinal compare of the dotted OID text, so a reply about any other object is
			// rejected.
			if (method_response_str != method_requst_str) {
				log.Error("请求方法和响应方法不同: {RequestMethod: [{0}], ResponseMethod: [{1}]}", method_requst_str, method_response_str);
				goto end;
			}

			ISnmpData responseData = v.Data;
			if (responseData == null) {
				log.Error("无法获取响应数据");
				goto end;
			}
			// Data of any type other than OctetString gives null here and ends the method.
			byte[] bytes = (responseData as OctetString)?.GetRaw();
			if (bytes == null) {
				log.Error("无法获取响应数据字节数组");
				goto end;
			}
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

			OctetString octetString = null;
			try {
				octetString = new OctetString(bytes);
			} catch (Exception e) {
				log.Error(e, "无法将响应字节数组转化为字符串");
			}
			string reciveDataStr = octetString.ToString(Encoding.UTF8);
			if (string.IsNullOrEmpty(reciveDataStr)) {
				log.Error("无法获取MAC地址字符串");
				goto end;
			}
			// Ordinal, case-sensitive comparison: a device that echoes "aa:bb" after being sent
			// "AA:BB" counts as a failure.
			if (macAddress_str == reciveDataStr) {
				ret = true;
				goto end;
			} else {
				log.Error("MAC地址修改失败");
				goto end;
			}

		end:
			log.Debug("修改完成");
			return ret;
		}

	}

}
