using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief Windows环境中获取网卡IP地址
	
	public interface INetworkCardBAAService
	{
		/// \brief 通过网卡信息获取IP地址（在Windows平台中优化方式）

		string GetIPAddress(string param);
	}
}
