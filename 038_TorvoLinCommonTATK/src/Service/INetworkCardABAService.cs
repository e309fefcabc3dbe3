using System.Net.NetworkInformation;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief 网卡转换过程中MAC地址获取

	public interface INetworkCardABAService
	{
		/// \brief 通过网卡获取MAC地址

		string GetMACAddress(NetworkInterface param);
	}
}
