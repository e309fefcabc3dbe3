/*
 * Lookup that rebuilds the full card list through NetworkCardABCServiceImpl and returns the
 * IPAddress of the entry whose NetworkCardId equals the given Id exactly, or null. Because that
 * list holds only cards that are up with an IPv4 address and a gateway, other cards are never
 * found here.
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief C#环境中获取网卡IP地址

	public class NetworkCardBABServiceImpl : INetworkCardBABService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardBABServiceImpl() { }

		#region INetworkCardBABService成员
		
		/// \brief 通过网卡ID获取IPv4地址（C#中获取）

		public string GetIPAddress(string param)
		{
			string result  = null;
	
			if(string.IsNullOrEmpty(param)){}
			else
			{
				//获取网卡列表

				JArray ja = new NetworkCardABCServiceImpl().GetCardList();

				if(ja == null){}
				else if(ja.Count < 1){}
				else
				{
					foreach(JToken jp in ja)
					{
						//获取网卡Id

						string cardId = jp.Value<string>("NetworkCardId");

						//获取网卡Id

						if(string.IsNullOrEmpty(cardId)){}
						else
						{
							if(cardId == param)
							{
								result = jp.Value<string>("IPAddress");

								break;
							}
						}
					}
				}
			}

			return result;
		}

		#endregion
	}
}
