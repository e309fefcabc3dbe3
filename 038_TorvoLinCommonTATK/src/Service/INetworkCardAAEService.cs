using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief 获取IP地址过程的多IP地址集，提取IPv4 IP地址

	public interface INetworkCardAAEService
	{
		/// \brief 通过IP集合数据获取IP地址
		
		JToken GetIPAddress(UnicastIPAddressInformationCollection param);
	}
}
