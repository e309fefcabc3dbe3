using System;

namespace TorvoLin.Common.TATK
{
	/// \brief 网络连接器抽象

	public interface INetworkConnector : ITRD,IDisposable
	{
		/// \brief 网卡Id
	
		string NetworkCardId {get;set;}
		
		/// \brief 远程设备IP地址字符串

		string RemoteIPAddressString {get;set;}
	}
}
