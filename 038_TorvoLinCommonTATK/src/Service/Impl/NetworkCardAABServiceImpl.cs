/*
 * Reads the IPv4 mask of one unicast address entry and returns its text form, or null when the
 * entry or its mask is null; NetworkCardAAEServiceImpl calls it only for the entry whose IPv4
 * address was already found.
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 获取IP地址过程中的无控制的IPv4地址掩码

	public class NetworkCardAABServiceImpl : INetworkCardAABService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardAABServiceImpl() { }

		#region INetworkCardAABService成员

		/// \brief 通过IP信息查询无符号的IPv4地址掩码信息

		public string GetSubNetMask(UnicastIPAddressInformation param)
		{
			string result  = null;

			if(param == null){}

			//此方式仅可以适配IPv4地址

			else
			{
				System.Net.IPAddress ip = param.IPv4Mask;
	
				if(ip == null){}

				//获取地址文本

				else
				{
					result = ip.ToString();
				}
			}

			return result;
		}

		#endregion
	}
}
