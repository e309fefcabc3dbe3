/*
 * Turns one raw reply packet into a device JObject for the Network scan type and the TUDP2019
 * protocol. TryParse keeps only the JSON part of the bytes through RemoteTaskConstClass.TryGetJson
 * and parses it. It then copies the envelope fields id, method, time and status, plus the fields
 * under params.properties, into a flat object using the names the rest of this protocol reads,
 * such as RequestId and SlaveId. Any step that finds nothing returns null.
 */
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;

using ValriNia.Protocol.TUDP2019;
using TorvoLin.Common.TATK;

namespace ValriNia.Protocol.TUDP2019
{
	[AppUIAttribute(Name = "TDIFactory", Type = typeof(ITDIFactory))]
	public class TDIFactoryImpl : ITDIFactory, IDisposable
	{
		#region 全体属性
		/// <summary>
		/// ScanType and ScanProtocol are the same pair of strings that ScanDeviceRemoterImpl passes
		/// to the TDI manager's TryParse.
		/// </summary>
		public string ScanType
		{
			get
			{
				return "Network";
			}
		}

		public string ScanProtocol
		{
			get
			{
				return "TUDP2019";
			}
		}
		#endregion

		#region 承接数据传输
		#region ITDIFactory 成员

		public JToken TryParse(byte[] param)
		{
			log.Debug("尝试解析数据...");
			JToken result = null;

			//b.校验一下数据长度
			if (param == null) 
			{
			} 
			else 
			{
				if (param.Length < 1) 
				{
				} 
				else 
				{
					//过滤数据，只保留JSON内容
					string remoteTaskJson = null;
					// If TryGetJson reports failure, result stays null.
					if (RemoteTaskConstClass.TryGetJson(param, out remoteTaskJson)) 
					{
						//c.校验一下数据
						if (remoteTaskJson == null) 
						{
						} 
						else 
						{
							if (remoteTaskJson.Length < 1) 
							{
							} 
							else 
							{
								log.Debug("[DeviceData: {0}]", remoteTaskJson);

								// JObject.Parse throws on text that is not a JSON object, so a
								// malformed packet raises an exception out of TryParse instead of
								// returning null.
								JToken remoteTaskDataObject = JObject.Parse(remoteTaskJson);

								//d.校验一下数据
								if (remoteTaskDataObject == null) 
								{
								} 
								else 
								{
									string remoteTaskDataRequestId = remoteTaskDataObject.Value<string>("id");
									string remoteTaskDataMethod = remoteTaskDataObject.Value<string>("method");
									string remoteTaskDataTime = remoteTaskDataObject.Value<string>("time");
									string remoteTaskDataStatus = remoteTaskDataObject.Value<string>("status");

									// Both params and params.properties have to be present. A
									// reply with only the envelope returns null, even though id
									// and status were already read.
									JToken remoteTaskDataParamObject = remoteTaskDataObject["params"];

									//f.校验一下数据
									if (remoteTaskDataParamObject == null) 
									{
									} 
									else 
									{
										//h.载入对象
										//[params.properties]
										JToken propertiesObject = remoteTaskDataParamObject["properties"];
										//i.校验一下数据
										if (propertiesObject == null) 
										{
										} 
										else 
										{
											//j.读取信息
											string name = propertiesObject.Value<string>("name");
											string type = propertiesObject.Value<string>("type");
											string state = propertiesObject.Value<string>("state");
											string description = propertiesObject.Value<string>("description");
											string hardwareVersion = propertiesObject.Value<string>("hw_ver");
											string softwareVersion = propertiesObject.Value<string>("sw_ver");
											// slave_id is kept as a string; the SlaveId sorters in
											// this protocol parse it with int.Parse.
											string slaveId = propertiesObject.Value<string>("slave_id");
											string serialNumber = propertiesObject.Value<string>("sn");
											string redundanceMode = propertiesObject.Value<string>("redumode");

											//k.反序列化成设备对象
											result = new JObject();
											result["RequestMethod"] = remoteTaskDataMethod;
											// RequestId comes from the envelope's id, which
											// OnDataReceived in ScanDeviceRemoterImpl compares
											// with the id it sent.
											result["RequestId"] = remoteTaskDataRequestId;
											result["RequestStatus"] = remoteTaskDataStatus;
											result["ResponseTime"] = remoteTaskDataTime;
											// Any property missing from the packet is stored as a
											// null value under its key.
											result["ScanType"] = ScanType;
											result["ScanProtocol"] = ScanProtocol;
											result["Name"] = name;
											result["DeviceType"] = type;
											result["Status"] = state;
											result["Description"] = description;
											result["HardwareVersion"] = hardwareVersion;
											result["SoftwareVersion"] = softwareVersion;
											result["SlaveId"] = slaveId;
											result["SerialNumber"] = serialNumber;
											result["RedundanceMode"] = redundanceMode;
										}
									}
								}
							}
						}
					}
				}
			}

			log.Debug("解析完成");
			return result;
		}

		#endregion
		#endregion

		#region IDisposable 成员

		public void Dispose()
		{
		}

		#endregion

		#region 日志
		private static Logger log = LogManager.GetCurrentClassLogger();
		#endregion
	}
}
