/*
 * Fetches channel view rows from the injected mapper for the given string and serializes them with
 * Json.NET into a JSON array.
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
	[AppService(Name = "ChannelViewService", Type = typeof(IChannelViewService))]
	public class ChannelViewServiceImpl : IChannelViewService
	{
		[AppResource("ChannelViewMapper")]
		public IChannelViewMapper ViewMapper;

		public JArray GetChannelList(string param)
		{
			JArray array = null;

			List<ChannelViewEntity> entityList = ViewMapper.SelectChannelList(param);

			// A null or empty list returns null rather than an empty array, while one row gives a
			// one-element array.
			if (entityList != null && entityList.Count > 0)
			{
				array = JArray.FromObject(entityList);
			}

			return array;
		}
	}
}
