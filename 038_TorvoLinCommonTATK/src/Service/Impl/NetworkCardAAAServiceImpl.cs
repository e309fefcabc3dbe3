/*
 * Turns one unicast address entry into its dotted IPv4 text; a null entry, a null address or any
 * address that is not IPv4, such as an IPv6 one, gives null, which NetworkCardAAEServiceImpl
 * treats as "try the next entry".
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 获取IP地址过程中的无符号的IPv4地址

	public class NetworkCardAAAServiceImpl : INetworkCardAAAService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardAAAServiceImpl() { }

		#region INetworkCardAAAService成员

		/// \brief 获取无符号的IPv4地址

		public string GetIPAddress(UnicastIPAddressInformation param)
		{
			string result  = null;

			if(param == null){}
			else
			{
				System.Net.IPAddress ip = param.Address;
	
				//仅提取IPv4地址
	
				if(ip == null){}
				else if(ip.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork){}
				else
				{
					//获取地址文本
	
					result = ip.ToString();
				}
			}

			return result;
		}

		#endregion
	}
}
