/*
 * Resolves a card Id to an IP address by trying the WMI query in NetworkCardBAAServiceImpl first
 * and, only when it gives null or empty, the card-list search in NetworkCardBABServiceImpl; an
 * empty Id returns null.
 */
using NLog;
using TorvoLin.Common.TATK.Service;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 根据网卡Id获取网卡IP地址

	public class NetworkCardBACServiceImpl : INetworkCardBACService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardBACServiceImpl() { }

		#region INetworkCardBACService成员
		
		/// \brief 根据网卡Id查询网络地址

		public string GetIPAddress(string param)
		{
			string result  = null;

			if(string.IsNullOrEmpty(param)){}
			else
			{
				//获取网卡

				result = new NetworkCardBAAServiceImpl().GetIPAddress(param);

				if(string.IsNullOrEmpty(result))
				{
					result = new NetworkCardBABServiceImpl().GetIPAddress(param);
				}
			}

			return result;
		}

		#endregion
	}
}
