/*
 * Looks up an adapter's IP through a WMI query on Win32_NetworkAdapterConfiguration, matching
 * SettingId to the given card Id and requiring IPEnabled. An empty Id, no matching adapter or no
 * address gives null, and any exception is logged and also gives null.
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Management;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief Windows环境中获取网卡IP地址

	public class NetworkCardBAAServiceImpl : INetworkCardBAAService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardBAAServiceImpl() { }

		#region INetworkCardBAAService成员

		/// \brief 通过网卡信息获取IP地址（在Windows平台中优化方式）

		public string GetIPAddress(string param)
		{
			string result  = null;

			try
			{
				if(string.IsNullOrEmpty(param)){}
				else
				{
					// Backslashes and single quotes are escaped so the Id can sit inside the
					// quoted string literal of the WQL text.
					string settingId = param.Replace("\\","\\\\").Replace("'","\\'");

					string test1 = "SELECT SettingId, IPEnabled, IPAddress  FROM Win32_NetworkAdapterConfiguration WHERE SettingId = '"+settingId+"' AND IPEnabled=TRUE";

					SelectQuery query = new SelectQuery(test1);

					ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
				
					ManagementObjectCollection moc = searcher.Get();
				
					if(moc == null){}
					else if(moc.Count < 1){}

					else
					{
						//列表数据过滤
				
						foreach(ManagementObject mo in moc)
						{
							//获取值

							string [] ips = mo["IPAddress"] as string[];
	
							// Adapters with no IPAddress array or an empty one are skipped; from
							// the rest only element 0 is read, with no check of its address
							// family.
							if(ips == null){}
							else
							{
								if(ips.Length < 1){continue;}

								//获取第一个IP地址
								
								result = ips[0];
							
								//数据合格

								if(string.IsNullOrEmpty(result)){continue;}

								//跳出循环

								break;
							}
						}
					}
				}
			}
			catch(System.Exception ex)
			{
				log.Error(ex,"获取网卡IP地址时发生错误: NetworkCardId: {0}",param);
			}

			return result;
		}

		#endregion
	}
}
