/*
 * Controllers under /Remote/ChannelGroup for the IOC module's channel-group configuration: GetIOC
 * returns the remoter's JToken to the caller as is, while UpdateIOC only forwards its parameter
 * and returns nothing.
 */
using Mimevan.Tools.CSS.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.App.Local;
using Newtonsoft.Json.Linq;

namespace ValriNia.P700.Remoter
{
	#region GetChannelGroup

	[AppController("/Remote/ChannelGroup")]
	public class GetChannelGroupRemoteController
	{
		[AppResource("GetChannelGroupRemoter")]
		public IGetChannelGroupRemoter ChannelGroupRemoter;
		[AppUri("GetIOC")]
		public JToken GetIOC([AppParameter]JToken param)
		{
			return ChannelGroupRemoter.GetIOC(param);
		}
	}

	#endregion

	#region UpdateChannelGroup

	//远程更新IOC模块通道组配置
	[AppController("/Remote/ChannelGroup")]
	public class UpdateChannelGroupRemoteController
	{
		[AppResource("UpdateChannelGroupRemoter")]
		public IUpdateChannelGroupRemoter ChannelGroupRemoter;
		[AppUri("UpdateIOC")]
		public void UpdateIOC([AppParameter]JToken param)
		{
			ChannelGroupRemoter.UpdateIOC(param);
		}
	}

	#endregion
}
