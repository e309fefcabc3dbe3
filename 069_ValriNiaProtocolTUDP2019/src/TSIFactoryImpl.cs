/*
 * Lists the network cards this protocol can scan on. GetTSIList asks /TATK/NetworkCard/GetCardList
 * for the cards and maps each one to an entry with Name, Value, ScanType, ScanProtocol,
 * NetworkCardId and an OrderNumber counting up from 0.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.UI.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace ValriNia.Protocol.TUDP2019
{
	[AppUIAttribute(Name = "TSIFactory", Type = typeof(ITSIFactory))]
	public class TSIFactoryImpl : ITSIFactory, IDisposable
	{
		#region 资源

		[AppResourceAttribute]
		public IEventServerClient ServerClient;

		#endregion

		#region 全体属性

		public string ScanType
		{
			get
			{
				return "Network";
			}
		}

		public string ScanProtocol
		{
			get
			{
				return "TUDP2019";
			}
		}

		#endregion

		#region 发往服务器

		#region ITSIFactory 成员

		public JArray GetTSIList(JToken param)
		{
			log.Debug("获取网卡列表...");

			JArray tsiList = null;

			log.Debug("调用公共模块获取网卡列表");
			
			JArray cardJArray = null;
			// cardJArray is filled only inside the Success callback, so the check below sees cards
			// only if that callback has run by the time Request returns.
			this.ServerClient.CreateRequest("/TATK/NetworkCard/GetCardList", null)
				.Success(delegate(object cardListObject)
				{
					log.Debug("公共模块成功获取网卡列表");
					cardJArray = cardListObject as JArray;
				})
				.Error(delegate(Exception ex)
				{
					log.Debug("公共模块未能成功获取网卡列表");
				})
				.Request();

			// A failed request, a result that is not an array, or an empty list all return null
			// rather than an empty array.
			if (cardJArray != null && cardJArray.Count > 0)
			{
				tsiList = new JArray();
                int orderNumber = 0;
				foreach (JToken cardJToken in cardJArray)
				{
					string name = cardJToken.Value<string>("Name");
					string networkCardId = cardJToken.Value<string>("NetworkCardId");
					
					JToken tsiJToken = new JObject();
					tsiJToken["Name"] = name;
					// Value and NetworkCardId both hold the card id.
					tsiJToken["Value"] = networkCardId;
					tsiJToken["ScanType"] = ScanType;
					tsiJToken["ScanProtocol"] = ScanProtocol;
                    tsiJToken["NetworkCardId"] = networkCardId;
                    // Three cards get OrderNumber 0, 1 and 2, in the order the server returned
                    // them.
                    tsiJToken["OrderNumber"] = orderNumber;

                    ++orderNumber;

					tsiList.Add(tsiJToken);
				}
			}

			log.Debug("获取完成");

			return tsiList;
		}
		#endregion
		#endregion

		#region IDisposable 成员

		public void Dispose()
		{
			this.ServerClient = null;
		}

		#endregion

		#region 日志
		private static Logger log = LogManager.GetCurrentClassLogger();
		#endregion
	}
}
