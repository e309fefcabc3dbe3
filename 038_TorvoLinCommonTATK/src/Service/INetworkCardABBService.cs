using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief 网卡转换过程中单个条目获取

	public interface INetworkCardABBService
	{
		/// \brief 通过网卡获取单个转换后的网卡

		JToken GetCard(NetworkInterface param);
	}
}
