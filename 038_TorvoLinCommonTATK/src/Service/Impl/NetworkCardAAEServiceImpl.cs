/*
 * Scans an interface's unicast addresses in order and builds an object with IPAddress and
 * SubNetMask from the first IPv4 entry, or returns null when the collection is null, empty or
 * holds no IPv4 address.
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 获取IP地址过程的多IP地址集，提取IPv4 IP地址
	
	public class NetworkCardAAEServiceImpl : INetworkCardAAEService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardAAEServiceImpl() { }

		#region INetworkCardAAEService成员

		/// \brief 通过IP集合数据获取IP地址
		
		public JToken GetIPAddress(UnicastIPAddressInformationCollection param)
		{
			JToken jt = null;

			if(param == null){}
			else
			{
				if(param.Count < 1)
				{ 
				}
				else
				{
					string ip = null;
					string subnetmask = null;

					//提取第一个IPv4地址

					foreach(UnicastIPAddressInformation uip in param)
					{
						// ip is overwritten on every pass, so after the loop it is non-empty only
						// if the break ran, and the mask then comes from that same entry.
						ip = new NetworkCardAAAServiceImpl().GetIPAddress(uip);

						if(string.IsNullOrEmpty(ip)){}
						else
						{
							subnetmask = new NetworkCardAABServiceImpl().GetSubNetMask(uip);

							//跳过

							break;
						}
					}

					//IP地址不为空

					if(string.IsNullOrEmpty(ip)){}
					else
					{
						jt = new JObject();

						jt["IPAddress"] = ip;
						jt["SubNetMask"] = subnetmask;
					}
				}
			}

			return jt;
		}

		#endregion
	}
}
