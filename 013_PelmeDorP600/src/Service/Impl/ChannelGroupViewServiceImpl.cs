/*
 * Reads channel group module rows for the given string through the injected view mapper and
 * converts them with Json.NET into a JSON array.
 */
using System;
using System.Collections.Generic;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.P600.Dao;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Service.Impl
{
	[AppService(Name = "ChannelGroupViewService", Type = typeof(IChannelGroupViewService))]
	public class ChannelGroupViewServiceImpl : IChannelGroupViewService
	{
		[AppResource("ChannelGroupViewMapper")]
		public IChannelGroupViewMapper ViewMapper;

		public JArray GetModuleList(string param)
		{
			JArray array = null;

			List<ChannelGroupViewEntity> entityList = ViewMapper.SeleteModuleList(param);
			// Both a null list and zero rows give null, not an empty array, so callers have to
			// test for null.
			if (entityList != null && entityList.Count > 0)
			{
				array = JArray.FromObject(entityList);
			}

			return array;
		}
	}
}
