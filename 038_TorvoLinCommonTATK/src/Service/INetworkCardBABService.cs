using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief C#环境中获取网卡IP地址
	
	public interface INetworkCardBABService
	{
		/// \brief 通过网卡ID获取IPv4地址（C#中获取）

		string GetIPAddress(string param);
	}
}
