using Newtonsoft.Json.Linq;
using TorvoLin.Common.TATK;

namespace TorvoLin.Common.TATK
{
	/// \brief 网卡服务

	public interface INetworkCardService
	{
		/// \brief 获取可以使用的网卡列表

		JArray GetCardList();

		/// \brief 根据网卡Id获取网络地址

		string GetIPAddress(string param);

		/// \brief 查找远程主机的网卡

		JToken GetCardId(JArray param);
	}
}
