/*
 * Returns the text form of one gateway entry's address, or null when the entry or its address is
 * null; NetworkCardAADServiceImpl uses it for an interface's first gateway.
 */
using NLog ;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 获取IP地址过程中的单个网关获取

	public class NetworkCardAACServiceImpl : INetworkCardAACService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardAACServiceImpl() { }

		#region INetworkCardAACService成员
		
		/// \brief 通过网关信息获取网关

		public string GetGateway(GatewayIPAddressInformation param)
		{
			string result  = null;

			if(param == null){}
			else
			{
				System.Net.IPAddress ip = param.Address;
	
				if(ip == null){}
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
