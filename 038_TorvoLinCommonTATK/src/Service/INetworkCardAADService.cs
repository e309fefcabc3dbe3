using System.Net.NetworkInformation;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief 获取IP地址过程中的多网关地址获取

	public interface INetworkCardAADService
	{
		/// \brief 通过网关列表获取可用的网关
		
		string GetGateway(GatewayIPAddressInformationCollection param);
	}
}
