/*
 * Pushes a remote device's IP address, subnet mask and gateway in one SNMP write and checks the
 * echo. UpdateETH validates the target address. GetRaw packs the three settings into a 12-byte
 * block, and GetRequestVariableList wraps it as a single octet-string variable that Messenger.Set
 * sends. UnpackResponseVariableList pulls the bytes back out of the reply, and CompareRaw decides
 * success. A failure along the path lands on the end label and yields false.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System.Net;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;

namespace ValriNia.P600.Remoter.Impl {
	/// <summary>
	/// Registered under the name that PU620ETHABFRemoterImpl requests through its AppResource
	/// field.
	/// </summary>
	[AppService(Name = "PU620ETHABBRemoter", Type = typeof(IPU620ETHABBRemoter))]
	public class PU620ETHABBRemoterImpl : IPU620ETHABBRemoter {

		/// <summary>
		/// Default logger for PU620ETHABBRemoterImpl
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// IPAddress is the device to contact and ETH holds the values to write; this write uses a
		/// 3000 ms timeout, where the single-field remoters use 1000 ms.
		/// </summary>
		public bool UpdateETH(JToken param) {
            log.Debug("修改网络端口...");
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
            } catch (Exception e) {
                log.Error(e, "远程设备的IP地址不合法: IPAddress: {0}", ipAddress);
                goto end;
            }

			JToken ethToken = param["ETH"];
			// GetRaw returns null when a value cannot be parsed, and nothing is sent; non-IPv4 input
			// yields a 12-byte array that is still zero-filled, and that array is what gets sent.
			byte[] raw = GetRaw(ethToken);
			if (raw == null) {
				goto end;
			}
			IList<Variable> requestVariableList = GetRequestVariableList(raw);
			IList<Variable> resultList = null;
            try {
                resultList = Messenger.Set(VersionCode.V1, new IPEndPoint(iPAddress, 161), new OctetString(SNMPSettings.Community), requestVariableList, 3000);
            } catch (Exception e) {
                log.Error(e, "网络端口修改失败");
                goto end;
            }

            // A missing or non-octet-string reply gives null here, and CompareRaw then returns
            // false because the sent block is never empty.
            byte[] reciveData = UnpackResponseVariableList(resultList);
			ret = CompareRaw(raw, reciveData);
            goto end;

		end:
			log.Debug("修改完成");
			return ret;
        }

		private byte[] GetRaw(JToken param) {
			byte[] r = new byte[12];

			string ipAddress = null;
			string subNetMask = null;
			string gateway = null;
			if (param != null) {
                ipAddress = param.Value<string>("IPAddress");
                subNetMask = param.Value<string>("SubNetMask");
                gateway = param.Value<string>("Gateway");
            }
            if (string.IsNullOrEmpty(ipAddress)) {
				ipAddress = "0.0.0.0";
			}
			if (string.IsNullOrEmpty(subNetMask)) {
				subNetMask = "0.0.0.0";
			}
			if (string.IsNullOrEmpty(gateway)) {
				gateway = "0.0.0.0";
			}

			// Any unparsable field makes the whole result null, so UpdateETH sends nothing even if
			// the other two fields are valid.
			IPAddress ipAddress_p = null;
			try {
				ipAddress_p = IPAddress.Parse(ipAddress);
			} catch (Exception e) {
				log.Error(e, "IP地址不合法: IPAddress: {0}", ipAddress);
				r = null;
				goto end;
			}
			IPAddress subNetMask_p = null;
			try {
				subNetMask_p = IPAddress.Parse(subNetMask);
			} catch (Exception e) {
				log.Error(e, "子网掩码不合法: SubNetMask: {0}", subNetMask);
				r = null;
				goto end;
			}
			IPAddress gateway_p = null;
			try {
				gateway_p = IPAddress.Parse(gateway);
			} catch (Exception e) {
				log.Error(e, "网关不合法: Gateway: {0}", gateway);
				r = null;
				goto end;
			}
			
			byte[] ipAddress_bytes = ipAddress_p.GetAddressBytes();
			byte[] subNetMask_bytes = subNetMask_p.GetAddressBytes();
			byte[] gateway_bytes = gateway_p.GetAddressBytes();
            if (ipAddress_bytes == null) {
                goto end;
            }
            // IPv6 addresses give 16 bytes from GetAddressBytes and fail this check.
            if (ipAddress_bytes.Length != 4) {
                goto end;
            }
            if (subNetMask_bytes == null) {
                goto end;
            }
            if (subNetMask_bytes.Length != 4) {
                goto end;
            }
            if (gateway_bytes == null) {
                goto end;
            }
            if (gateway_bytes.Length != 4) {
                goto end;
            }
            r[0] = ipAddress_bytes[0];
			r[1] = ipAddress_bytes[1];
			r[2] = ipAddress_bytes[2];
			r[3] = ipAddress_bytes[3];
			r[4] = subNetMask_bytes[0];
			r[5] = subNetMask_bytes[1];
			r[6] = subNetMask_bytes[2];
			r[7] = subNetMask_bytes[3];
			r[8] = gateway_bytes[0];
			r[9] = gateway_bytes[1];
			r[10] = gateway_bytes[2];
			r[11] = gateway_bytes[3];
			goto end;

		end:
			return r;
		}

		/// <summary>
		/// Builds a one-element list that pairs the fixed OID with the packed block as an
		/// OctetString.
		/// </summary>
		private IList<Variable> GetRequestVariableList(byte[] param) {
			List<Variable> requestVariableList = new List<Variable>();
			string method_requst_str = "1.3.6.1.4.1.99619.2.2.2.9";
			ObjectIdentifier variableName = new ObjectIdentifier(method_requst_str);
			OctetString requestOctetString = null;
            requestOctetString = new OctetString(param);
			Variable variable = new Variable(variableName, requestOctetString);
			requestVariableList.Add(variable);
			return requestVariableList;
		}

		/// <summary>
		/// Reads only the first returned variable and returns its raw bytes; the reply OID is not
		/// compared. Returns null for a null or empty list, a null entry, or data of any type other
		/// than OctetString.
		/// </summary>
		private byte[] UnpackResponseVariableList(IList<Variable> param) {
			byte[] r = null;

            if (param == null) {
                goto end;
            }
            if (param.Count < 1) {
                goto end;
            }
            Variable v = param[0];
			if (v == null) {
				goto end;
			}
			ISnmpData data = v.Data;
			if (data == null) {
				goto end;
			}
			SnmpType t = data.TypeCode;
			if (t != SnmpType.OctetString) {
				goto end;
			}
			OctetString octetString = data as OctetString;
			if (octetString == null) {
				goto end;
			}
			r = octetString.GetRaw();
            goto end;

		end:
			return r;
		}

		/// <summary>
		/// Null and empty count as equal, so (null, []) and ([], null) are both true; otherwise
		/// arrays match only with equal length and equal bytes, e.g. [1,2] vs [1,2] is true and
		/// [1,2] vs [1,2,3] is false.
		/// </summary>
		private bool CompareRaw(byte[] raw1, byte[] raw2) {
			bool ret = true;
			if (raw1 == null) {
				if (raw2 == null) {
					ret = true;
					goto end;
				} else {
					if (raw2.Length < 1) {
						ret = true;
						goto end;
					} else {
						ret = false;
						goto end;
					}
				}
			}
			if (raw1.Length < 1) {
				if (raw2 == null) {
					ret = true;
					goto end;
				} else {
					if (raw2.Length < 1) {
						ret = true;
						goto end;
                    } else {
                        ret = false;
                        goto end;
                    }
				}
			}
			// raw1 is non-empty from here, so a missing reply cannot match.
			if (raw2 == null) {
				ret = false;
				goto end;
			}
            int n1 = raw1.Length;
			int n2 = raw2.Length;
			if (n1 != n2) {
				ret = false;
				goto end;
			}
			// Stops at the first differing byte.
			for (int i = 0; i < n1; i++) {
				byte b1 = raw1[i];
				byte b2 = raw2[i];
				if (b1 != b2) {
					ret = false;
					goto end;
				}
            }
            goto end;
			
		end:
			return ret;
		}

	}

}
