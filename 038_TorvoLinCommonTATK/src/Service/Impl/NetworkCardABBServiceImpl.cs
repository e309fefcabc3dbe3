/*
 * Converts one NetworkInterface into the card object used across these services, or null when any
 * check fails: the interface must be up, have a non-empty Id, Name and MAC address, and yield both
 * an IPv4 address and a gateway through NetworkCardAAHServiceImpl. Each failed check just leaves
 * the result null, so rejected cards produce no log entry.
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 网卡调用过程中获取单个网卡

	public class NetworkCardABBServiceImpl : INetworkCardABBService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardABBServiceImpl() { }

		#region INetworkCardABBService成员

		/// \brief 通过网卡获取单个转换后的网卡

		public JToken GetCard(NetworkInterface param)
		{
			JToken jt = null;

			if(param == null){}
			else
			{
				//跳过禁用的网卡
	
				if(param.OperationalStatus!=OperationalStatus.Up){}
				else
				{
					//检查网卡ID

					string cardId = param.Id;

					if(string.IsNullOrEmpty(cardId)){}
					else
					{
						//检查网卡名称

						string cardName = param.Name;
	
						if(string.IsNullOrEmpty(cardName)){}
						else
						{
							//检查网卡的MAC地址

							string macAddress = new NetworkCardABAServiceImpl().GetMACAddress(param);

							if(string.IsNullOrEmpty(macAddress)){}
							else
							{
								//获取IP地址集合

								IPInterfaceProperties ipproperties = param.GetIPProperties();

								if(ipproperties == null){}
								else
								{
									//获取网卡IP地址相关信息

									JToken jp = new NetworkCardAAHServiceImpl().GetIPAddress(ipproperties);

									if(jp == null){}
									else
									{
										//读取相关信息

										string ipAddress = jp.Value<string>("IPAddress");
										string subnetmask = jp.Value<string>("SubNetMask");
										string gateway = jp.Value<string>("Gateway");

										//创建操作

										jt = new JObject();

										//显示名称

										jt["Name"] = cardName;
										// Value and NetworkCardId both hold the card Id;
										// NetworkCardBABServiceImpl and NetworkCardCABServiceImpl
										// look cards up by NetworkCardId.
										jt["Value"] = cardId;

										//值信息

										jt["NetworkCardId"] = cardId;
										jt["MACAddress"] = macAddress;
										jt["IPAddress"] = ipAddress;
										// The key here is SubnetMask, while the object read from
										// NetworkCardAAHServiceImpl uses SubNetMask; readers of
										// this card object must use this spelling.
										jt["SubnetMask"] = subnetmask;
										jt["Gateway"] = gateway;
									}
								}
							}
						}
					}
				}
			}

			return jt;
		}
		#endregion
	}
}
