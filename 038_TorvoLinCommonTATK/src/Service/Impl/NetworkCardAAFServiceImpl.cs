/*
 * Hands an interface's unicast address collection to NetworkCardAAEServiceImpl and returns its
 * IPAddress/SubNetMask object, or null; skipping IPv6 and other non-IPv4 entries happens in that
 * step, not here.
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 获取IP地址过程中的多种仅忽略IPv6地址的获取
	
	public class NetworkCardAAFServiceImpl : INetworkCardAAFService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardAAFServiceImpl() { }

		#region INetworkCardAAFService成员

		/// \brief 通过IP信息获取IP地址

		public JToken GetIPAddress(IPInterfaceProperties param)
		{
			JToken jt = null;

			//获取IP地址集

			UnicastIPAddressInformationCollection uc = param.UnicastAddresses;

			jt = new NetworkCardAAEServiceImpl().GetIPAddress(uc);

			return jt;
		}

		#endregion
	}
}
