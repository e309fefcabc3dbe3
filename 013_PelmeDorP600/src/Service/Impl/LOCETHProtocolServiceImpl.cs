/*
 * Keeps ETH protocol records in the injected database context. Add assigns and returns a new id,
 * while delete and list select rows by parent id.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.P600.Dao;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Service.Impl
{
	[AppService(Name = "LOCETHProtocolService", Type = typeof(ILOCETHProtocolService))]
	public class LOCETHProtocolServiceImpl : ILOCETHProtocolService
	{
		[AppResource("LOCETHProtocolDbContext")]
		public LOCETHProtocolDbContext ProtocolDbContext;

		public string AddProtocol(JToken param)
		{
			string guid = null;

			LOCETHProtocolEntity entity = param.ToObject<LOCETHProtocolEntity>();

			// A new GUID overwrites any Id in the incoming JSON and is returned to the caller.
			guid = Guid.NewGuid().ToString();
			entity.Id = guid;

			ProtocolDbContext.Add(entity);

			return guid;
		}

		public void DeleteProtocolList(string param)
		{
			// Quotes in the parent id are doubled before formatting, and a null param yields
			// parent_id = ''.
			string filter = String.Format("parent_id = '{0}'", param == null ? null : param.Replace("'", "''"));
			ProtocolDbContext.DeleteByWhere(filter);
		}

		public JArray GetProtocolList(string param)
		{
			JArray array = null;

			// The filter text also carries ORDER BY order_number. Doubling quotes keeps a parent
			// id such as a'b inside the literal.
			string filter = String.Format("parent_id = '{0}' ORDER BY order_number", param == null ? null : param.Replace("'", "''"));
			var entityList = ProtocolDbContext.SelectByWhere(filter);
			if (entityList != null && entityList.Count > 0)
			{
				array = JArray.FromObject(entityList);
			}

			return array;
		}
	}
}
