/*
 * Updates a device's network settings by repackaging the request and handing it to the injected
 * ETHB remoter, whose result it returns unchanged.
 */
using System;
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using System.Net;
using NLog;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;

namespace ValriNia.P600.Remoter.Impl {
	[AppService(Name = "PU620ETHABFRemoter", Type = typeof(IPU620ETHABFRemoter))]
	public class PU620ETHABFRemoterImpl : IPU620ETHABFRemoter {

		/// <summary>
		/// Default logger for PU620ETHABFRemoterImpl
		/// </summary>
		private static Logger log = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Filled by the app container with the service registered as PU620ETHABBRemoter; it must
		/// be set before UpdateETH is called.
		/// </summary>
		[AppResource("PU620ETHABBRemoter")]
		public IPU620ETHABBRemoter ETHBService;

		public bool UpdateETH(JToken param) {
			log.Debug("修改网络端口...");
			bool ret = false;
			string ipAddress = param.Value<string>("IPAddress");
			string ethIPAddress = null;
			string subNetMask = null;
			string gateway = null;
			JToken ethToken = param["ETH"];
			if (ethToken != null) {
				ethIPAddress = ethToken.Value<string>("IPAddress");
				subNetMask = ethToken.Value<string>("SubNetMask");
				gateway = ethToken.Value<string>("Gateway");
			}

            // Only IPAddress, SubNetMask and Gateway are copied from ETH; other keys in the input
            // are dropped.
            JToken eth = new JObject();
            eth["IPAddress"] = ethIPAddress;
            eth["SubNetMask"] = subNetMask;
            eth["Gateway"] = gateway;

            JToken param_obj = new JObject();
			param_obj["IPAddress"] = ipAddress;
			param_obj["ETH"] = eth;
			bool isSuccessful = ETHBService.UpdateETH(param_obj);
            if (!isSuccessful) {
				goto end;
			}

			ret = true;
			goto end;

		end:
			log.Debug("修改完成");
			return ret;
		}

	}

}
