using System.Net.NetworkInformation;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief 获取IP地址过程中的可疑限制网关获取

	public interface INetworkCardAAGService
	{
		/// \brief 通过IP接口属性获取一个网关

		string GetGateway(IPInterfaceProperties param);
	}
}
