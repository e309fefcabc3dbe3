using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief 根据系统获取可用的网卡列表
	
	public interface INetworkCardABCService
	{
		/// \brief 获取可以使用的网卡列表

		JArray GetCardList();
	}
}
