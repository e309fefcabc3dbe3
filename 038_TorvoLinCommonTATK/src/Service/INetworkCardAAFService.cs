using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief 获取IP地址过程中的单IP地址对象信息获取
	
	public interface INetworkCardAAFService
	{
		/// \brief 通过IP信息获取IP地址

		JToken GetIPAddress(IPInterfaceProperties param);
	}
}
