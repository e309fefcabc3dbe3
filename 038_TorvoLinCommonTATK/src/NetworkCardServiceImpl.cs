/*
 * Registered as NetworkCardService, it answers each call by creating a fresh helper and delegating
 * to it: NetworkCardABCServiceImpl builds the card list, NetworkCardBACServiceImpl looks up an IP
 * by card Id, and NetworkCardCABServiceImpl matches remote addresses to a card. No state is kept
 * between calls.
 */
using NLog;

using Mimevan.Tools.Bus.Local;
using TorvoLin.Common.TATK.Service;
using TorvoLin.Common.TATK.Service.Impl;

using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK
{
	[AppService(
		Name = "NetworkCardService",
		Type = typeof(INetworkCardService)
	)]
	public class NetworkCardServiceImpl : INetworkCardService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardServiceImpl() { }

		#region INetworkCardService成员
		
		/// \brief 获取可以使用的网卡列表

		public JArray GetCardList()
		{
			INetworkCardABCService SVC = new NetworkCardABCServiceImpl();
			return SVC.GetCardList();
		}

		/// \brief 根据网卡Id获取网络地址

		public string GetIPAddress(string param)
		{
			INetworkCardBACService SVC = new NetworkCardBACServiceImpl();
			return SVC.GetIPAddress(param);
		}

		/// \brief 查找远程主机的网卡

		public JToken GetCardId(JArray param)
		{
			INetworkCardCABService SVC =new NetworkCardCABServiceImpl();
			return SVC.GetCardId(param);
		}

		#endregion
	}
}
