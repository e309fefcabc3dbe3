using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief 获取IP地址过程中的受控制的IPv4地址获取
	
	public interface INetworkCardAAHService
	{
		/// \brief 通过IP接口属性获取有效IP地址（IPv4）

		JToken GetIPAddress(IPInterfaceProperties param);
	}
}
