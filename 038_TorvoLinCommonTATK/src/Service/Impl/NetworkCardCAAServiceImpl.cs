/*
 * Sends one ICMP echo with the default Ping settings to the given host and reports true only on
 * IPStatus.Success; an empty argument gives false, and any exception is logged and also gives
 * false.
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 经过Ping过程确定网卡的服务 

	public class NetworkCardCAAServiceImpl : INetworkCardCAAService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardCAAServiceImpl() { }

		#region INetworkCardCAAService成员

		/// \brief Ping

		public bool Ping(string param)
		{
			bool result  = false;
		
			try
			{
				if(string.IsNullOrEmpty(param)){}
				else
				{
					Ping ping = new Ping();
	
					PingReply reply = ping.Send(param);
	
					if(reply.Status == IPStatus.Success)
					{
						result = true;
					}
				}
			}
			catch(System.Exception ex)
			{
				log.Error(ex,"PING IP地址时发生错误: IPAddress: {0}",param);
			}

			return result;
		}

		#endregion
	}
}
