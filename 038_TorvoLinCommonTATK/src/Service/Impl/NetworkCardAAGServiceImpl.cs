/*
 * Returns the first gateway listed in an interface's properties as text, through
 * NetworkCardAADServiceImpl, or null when the properties are null or no usable first gateway
 * exists.
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 获取IP地址过程中的可疑限制网关获取

	public class NetworkCardAAGServiceImpl : INetworkCardAAGService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardAAGServiceImpl() { }

		#region INetworkCardAAGService成员

		/// \brief 通过IP接口属性获取一个网关

		public string GetGateway(IPInterfaceProperties param)
		{
			string result  = null;

			if(param == null){}
			else
			{
				//获取网关信息集

				GatewayIPAddressInformationCollection gc = param.GatewayAddresses;

				//获取网关

				result = new NetworkCardAADServiceImpl().GetGateway(gc);
			}

			return result;
		}

		#endregion
	}
}
