using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief 获取IP地址过程中的无符号的IPv4地址获取

	public interface INetworkCardAAAService
	{
		/// \brief 获取无符号的IPv4地址

		string GetIPAddress(UnicastIPAddressInformation param);
	}
}
