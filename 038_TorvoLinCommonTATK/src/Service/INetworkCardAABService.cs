/*
 * Contract for reading the IPv4 subnet mask text of a unicast address entry.
 */
using System.Net.NetworkInformation;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief 获取IP地址过程中的无符号的IPv4地址掩码获取

	public interface INetworkCardAABService
	{
		string GetSubNetMask(UnicastIPAddressInformation param);
	}
}
