/*
 * Chooses which local card reaches a remote host. Given candidate remote addresses, it pings each
 * in order and compares each reachable one with every card's IPv4 address by leading dotted
 * segments. The first address sharing three segments with a card wins; failing that, the reachable
 * addresses are retried at two shared segments and then one. The result holds the card Id, that
 * card's address and the remote address, or null when there is no card list, no reachable address
 * or no match.
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 经过Ping过程确定网卡的服务 

	public class NetworkCardCABServiceImpl : INetworkCardCABService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardCABServiceImpl() { }

		#region INetworkCardCABService成员

		/// \brief 查找远程主机的网卡ID

		public JToken GetCardId(JArray param)
		{
			JToken jt = null;

			if(param == null){}

			//获取参数数据

			else if(param.Count < 1){}
			else
			{
				string [] ips = param.ToObject<string []>();

				if(ips == null){}
				else if(ips.Length < 1){}

				else
				{
					//检查网卡列表，没有网卡直接退出，要求必须有网卡才能工作

					JArray cardlist = new NetworkCardABCServiceImpl().GetCardList();

					if(cardlist == null){}
					else if(cardlist.Count < 1){}
					else
					{
						//声明部分变量

						string cardId = null;			//网卡ID
						string cardIp = null;			//网卡地址

						string targetIp = null;			//远程主机地址

						// Holds addresses that answered the ping but matched no card at three
						// segments; unreachable ones are not added, so the later passes never see
						// them.
						List<string> noEffectIps = new List<string>();		//无效地址集合

						//获取效果最佳的IP地址

						foreach(string ip in ips)
						{
							//连通测试测试通过，开始检查地址相似度，4说明一致

							if(new NetworkCardCAAServiceImpl().Ping(ip))
							{
								// cardId is still null here, because setting it breaks the outer
								// loop, so the null test below reflects only the current address.
								foreach(JToken jp in cardlist)
								{	
									//读取地址

									cardIp = jp.Value<string>("IPAddress");
		
									//地址符合要求

									if(CheckIPAddress(cardIp,ip,3))
									{
										cardId = jp.Value<string>("NetworkCardId");

										break;
									}
								}

								//添加无效的IP地址

								if(string.IsNullOrEmpty(cardId)) 
								{
									noEffectIps.Add(ip);
								}
								else
								{
									targetIp = ip;
	
									break;	
								}

							}
						}
						
						//判断是否进入最大匹配程度过程

						if(string.IsNullOrEmpty(cardId))
						{ 
							//中匹配无效地址列表

							if(noEffectIps.Count < 1){}
							else
							{
								//匹配2个IP值的情况

								if(string.IsNullOrEmpty(cardId))
								{
									// In this pass the first reachable address, in candidate
									// order, whose first two segments equal those of some card
									// decides, and the first such card in list order is taken.
									foreach(string ip0 in noEffectIps)
									{	
										//读取地址
				
										foreach(JToken jp0 in cardlist)
										{	
											//读取地址

											cardIp = jp0.Value<string>("IPAddress");
				
											//地址符合要求
				
											if(CheckIPAddress(cardIp,ip0,2))
											{
												cardId = jp0.Value<string>("NetworkCardId");
												
												break;
											}
										}

										//有参数
				
										if(string.IsNullOrEmpty(cardId)) 
										{
										}
										//跳出遍历

										else
										{
											targetIp = ip0;

											break;
										}	
									}
								}

								//匹配2个IP值的情况

								if(string.IsNullOrEmpty(cardId))
								{
									foreach(string ip1 in noEffectIps)
									{	
										//读取地址
				
										foreach(JToken jp1 in cardlist)
										{	
											//读取地址

											cardIp = jp1.Value<string>("IPAddress");
				
											//地址符合要求
				
											if(CheckIPAddress(cardIp,ip1,2))
											{
												cardId = jp1.Value<string>("NetworkCardId");
												
												break;
											}
										}

										//有参数
				
										if(string.IsNullOrEmpty(cardId)) 
										{
										}
										//跳出遍历

										else
										{
											targetIp = ip1;

											break;
										}	
									}
								}

								//匹配1个IP值的情况

								if(string.IsNullOrEmpty(cardId))
								{
									foreach(string ip2 in noEffectIps)
									{	
										//读取地址
				
										foreach(JToken jp2 in cardlist)
										{	
											//读取地址

											cardIp = jp2.Value<string>("IPAddress");
				
											//地址符合要求
				
											if(CheckIPAddress(cardIp,ip2,1))
											{
												cardId = jp2.Value<string>("NetworkCardId");
												
												break;
											}
										}

										//有参数
				
										if(string.IsNullOrEmpty(cardId)) 
										{
										}
										//跳出遍历

										else
										{
											targetIp = ip2;

											break;
										}	
									}
								}
							}
						}

						//跳出遍历

						if(string.IsNullOrEmpty(cardId)) 
						{
						}

						//返回目标结果集
		
						else
						{
							jt = new JObject();
		
							//明确网卡和匹配的IP地址

							jt["NetworkCardId"] = cardId;
							// cardIp is the address of the card just matched, since each matching
							// loop breaks right after reading it.
							jt["IPAddress"] = cardIp;		
		
							jt["RemoteIPAddress"] = targetIp;
						}
					}
				}
			}

			return jt;
		}

		/// \brief 比较IP地址是否基本一致

		private bool CheckIPAddress(string ipAddress1 ,string ipAddress2 ,int degree)
		{
			//对比地址段的左数相同项，4个相同值小于1是退出状态

			string [] r1 = ipAddress1.Split('.');

			string [] r2 = ipAddress2.Split('.');

			int total = 0;

			for(int index = 0 ; index < 4 ; index++)
			{
				// Text without dots, such as an IPv6 address, forms a single segment, so it can
				// reach a total of at most 1.
				if(index >= r1.Length || index >= r2.Length)
				{
					break;
				}

				string r11 = r1[index];
				string r22 = r2[index];

				if(r11 == r22)
				{
					total ++;
				}
				else
				{
					break;
				}
			}

			return (total >= degree);
		}

		#endregion
	}
}
