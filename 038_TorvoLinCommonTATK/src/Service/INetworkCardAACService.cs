using System.Net.NetworkInformation;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief 获取IP地址过程中的单个网关获取

	public interface INetworkCardAACService
	{
		/// \brief 通过网关信息获取网关

		string GetGateway(GatewayIPAddressInformation param);
	}
}
