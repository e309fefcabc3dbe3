/*
 * Picks a pair of adjacent UDP ports, sender then receiver, for a local address. Under a global
 * lock it reads the system's active UDP listeners, keeps the ports bound to that exact address
 * text or to a wildcard address, and moves upward from 49152/49153 until neither port of the pair
 * is taken. It returns a Sender/Receiver object, or null when no pair fits below 65536.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Net.NetworkInformation;

using NLog;

using Newtonsoft.Json.Linq;

namespace TorvoLin.Common.TATK
{
	/// \brief 网络通讯常用功能

	public static class NetworkTaskConstClass
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		private static object GeneratePortsLock = new object();

		/// \brief 生产收发端口

		public static JToken GeneratePorts(string param)
		{
			// These defaults are returned unchecked when there are no listeners or when reading
			// them throws, since the catch only logs.
			int sender = 49152;
			int receiver = sender + 1;

			lock(GeneratePortsLock)
			{
				//获取当前系统运行的所有UDP侦听端口

				try
				{
					//获取当前主机相关IP地址信息
	
					IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
	
					//系统支持获取UDP侦听

					IPEndPoint[] ieps = properties.GetActiveUdpListeners();
	
					if(ieps!=null && ieps.Length > 0)
					{
						//存放列表

						List<int> ports = new List<int>();
	
						//过滤

						foreach(IPEndPoint iep in ieps)
						{
							//端口IP相同，都存放在列表中
	
							string tip = iep.Address.ToString();
	
							// Listeners on exactly this address string or on the wildcard address
							// count; listeners on other addresses are ignored.
							if(tip == param || iep.Address.Equals(IPAddress.Any) || iep.Address.Equals(IPAddress.IPv6Any))
							{
								//存放端口
	
								ports.Add(iep.Port);
							}
						}
						
						//判断列表不为空
	
						if(ports.Count > 0)
						{
							// Example: taken ports {49152, 49154}. 49152 is taken, so the pair
							// becomes 49153/49154; 49154 is taken, so it jumps by two to
							// 49155/49156, which is free and returned.
							while(ports.Contains(sender) || ports.Contains(receiver))
							{
	
								//两个端口都存在
	
								if(ports.Contains(receiver))
								{
									sender += 2;
									receiver = sender + 1;
								}
								else if(ports.Contains(sender))
								{
									sender ++;
									receiver = sender + 1;
								}
	
								//端口超过范围，退出
	
								if(receiver > 65535){ break;}
							}
	
							//最终判断端口不合法或者不符合，清零
	
							if(ports.Contains(sender) || ports.Contains(receiver) || receiver > 65535)
							{
								// Zero makes the final test return null instead of a pair that is
								// taken or out of range.
								sender = 0;
								receiver = 0;
							}
						}
					}
				}
				catch(Exception ex)
				{
					log.Error(ex,"生成可用端口时发生错误");
				}
			}

			//端口合法

			if(sender > 0)
			{
				JToken jt = new JObject();

				jt["Sender"] = sender;
				jt["Receiver"] = receiver;

				return jt;
			}
			else
			{
				return null;
			}
		}
	}
}
