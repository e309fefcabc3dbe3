namespace TorvoLin.Common.TATK.Service
{
	/// \brief 根据网卡Id获取网卡IP地址
	
	public interface INetworkCardBACService
	{
		/// \brief 根据网卡Id查询网络地址

		string GetIPAddress(string param);
	}
}
