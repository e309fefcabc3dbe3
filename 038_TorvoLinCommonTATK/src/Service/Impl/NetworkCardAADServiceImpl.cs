/*
 * Picks the first gateway of a collection and formats it through NetworkCardAACServiceImpl; a null
 * or empty collection gives null.
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 获取IP地址过程中的多网关地址获取

	public class NetworkCardAADServiceImpl : INetworkCardAADService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardAADServiceImpl() { }

		#region INetworkCardAADService成员

		/// \brief 通过网关列表获取可用的网关
		
		public string GetGateway(GatewayIPAddressInformationCollection param)
		{
			string result  = null;

			if(param == null){}
			else
			{
				//获取第一个网关

				if(param.Count < 1)
				{           
				}
				else
				{
					// Only index 0 is read, so with several gateways the rest are not looked at,
					// even when the first one gives null.
					GatewayIPAddressInformation nip = param[0];

					//获取网关

					result = new NetworkCardAACServiceImpl().GetGateway(nip);
				}
			}

			return result;
		}

		#endregion
	}
}
