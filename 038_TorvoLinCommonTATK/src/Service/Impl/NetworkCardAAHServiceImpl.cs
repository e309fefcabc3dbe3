/*
 * Combines the address and gateway lookups for one interface: it returns a copy of the IPv4
 * address/mask object with a Gateway field added, and null when either no IPv4 address or no
 * gateway is found, so interfaces without a gateway drop out.
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 获取IP地址过程中的受控制的IPv4地址

	public class NetworkCardAAHServiceImpl : INetworkCardAAHService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardAAHServiceImpl() { }

		#region INetworkCardAAHService成员

		/// \brief 通过IP接口属性获取有效IP地址（IPv4）

		public JToken GetIPAddress(IPInterfaceProperties param)
		{
			JToken jt = null;

			//空参数

			JToken bjt = new NetworkCardAAFServiceImpl().GetIPAddress(param);

			if(bjt == null){}

			//获取网关，由于网关通常用于判定一个有限的局域网区域，决定是否启用

			else
			{ 
				string gateway = new NetworkCardAAGServiceImpl().GetGateway(param);
	
				if(string.IsNullOrEmpty(gateway)){}
				else
				{
					//克隆数据

					jt = bjt.DeepClone();
	
					jt["Gateway"] = gateway;	
				}
			}

			return jt;
		}

		#endregion
	}
}
