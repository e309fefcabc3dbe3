using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief 经过Ping过程确定网卡的服务 

	public interface INetworkCardCABService
	{
		/// \brief 查找远程主机的网卡ID

		JToken GetCardId(JArray param);		
	}
}
