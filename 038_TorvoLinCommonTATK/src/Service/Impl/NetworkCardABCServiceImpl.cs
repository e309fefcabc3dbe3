/*
 * Enumerates the system's network interfaces, converts each through NetworkCardABBServiceImpl and
 * keeps the accepted ones in system order. An empty result is returned as null, and an exception
 * is logged, with cards gathered before it still returned, or null if there are none.
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 获取网卡列表

	public class NetworkCardABCServiceImpl : INetworkCardABCService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardABCServiceImpl() { }

		#region INetworkCardABCService成员

		/// \brief 获取可以使用的网卡列表

		public JArray GetCardList()
		{
			JArray jt = null;
			
			try
			{
				//通过系统获取顺序一致的网卡列表

				NetworkInterface[] cards = NetworkInterface.GetAllNetworkInterfaces();
	
				if(cards == null ){}

				//系统没有网卡
	
				else if(cards.Length < 1){}

				else
				{
					//创建网卡Token

					jt = new JArray();

					int index_in_array = 0;

					foreach(NetworkInterface net in cards)
					{
						//获取网卡信息

						JToken jp = new NetworkCardABBServiceImpl().GetCard(net);

						//网卡可用，加入

						if(jp != null)
						{
							//存入引索信息

							jp["OrderNumber"] = index_in_array;
							// OrderNumber counts accepted cards only: if interfaces 0 and 2 pass
							// and 1 is rejected, they get 0 and 1.
							index_in_array++;

							jt.Add(jp);
						}
					}
				}
			}
			catch(System.Exception ex)
			{
				log.Error(ex,"获取网卡列表时发生错误");
			}

			if(jt == null || jt.Count < 1){ return null; }
			else{ return jt; }
		}

		#endregion
	}
}
