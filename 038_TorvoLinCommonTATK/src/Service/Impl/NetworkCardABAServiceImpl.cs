/*
 * Formats an interface's physical address as hyphen-separated hex byte pairs through
 * BitConverter.ToString, so bytes 00 1A 2B 3C 4D 5E become "00-1A-2B-3C-4D-5E". Null input, a null
 * address or zero bytes give null, which makes NetworkCardABBServiceImpl reject that card.
 */
using NLog;
using TorvoLin.Common.TATK.Service;
using System.Net.NetworkInformation;

namespace TorvoLin.Common.TATK.Service.Impl
{
	/// \brief 网卡调用过程中获取网卡的MAC地址

	public class NetworkCardABAServiceImpl : INetworkCardABAService
	{
		private static Logger log = LogManager.GetCurrentClassLogger();

		public NetworkCardABAServiceImpl() { }

		#region INetworkCardABAService成员

		/// \brief 通过网卡获取MAC地址

		public string GetMACAddress(NetworkInterface param)
		{
			string result  = null;

			if(param == null){}
			else
			{
				//获取字节级别的物理地址

				PhysicalAddress pa = param.GetPhysicalAddress();

				if(pa == null){}
				
				//没有地址数据
				
				else
				{
					byte[] bb = pa.GetAddressBytes();

					if(bb == null){}

					//数据异常，直接返回

					else if(bb.Length < 1){}

					//转换MAC地址

					else
					{
						result = System.BitConverter.ToString(bb);
					}
				}
			}

			return result;
		}

		#endregion
	}
}
