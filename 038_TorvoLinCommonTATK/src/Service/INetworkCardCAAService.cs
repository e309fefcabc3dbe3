using System.Net.NetworkInformation;

namespace TorvoLin.Common.TATK.Service
{
	/// \brief 经过Ping过程确定网卡的服务 

	public interface INetworkCardCAAService
	{
		/// \brief Ping

		bool Ping(string param);
	}
}
