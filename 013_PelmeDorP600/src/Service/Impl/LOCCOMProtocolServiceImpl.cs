/*
 * Adds, deletes and lists COM protocol records through the injected database context. Delete and
 * list select rows by parent id.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.P600.Dao;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Service.Impl
{
	[AppService(Name = "LOCCOMProtocolService", Type = typeof(ILOCCOMProtocolService))]
	public class LOCCOMProtocolServiceImpl : ILOCCOMProtocolService
	{
		[AppResource("LOCCOMProtocolDbContext")]
		public LOCCOMProtocolDbContext ProtocolDbContext;

		public void AddProtocol(JToken param)
		{
			string guid = null;

			LOCCOMProtocolEntity entity = param.ToObject<LOCCOMProtocolEntity>();

			// A fresh GUID replaces any Id sent in the JSON. Unlike in the ETH service, it is not
			// returned.
			guid = Guid.NewGuid().ToString();
			entity.Id = guid;

			ProtocolDbContext.Add(entity);
		}

		public void DeleteProtocolList(string param)
		{
			// Single quotes are doubled, so a'b becomes 'a''b'. A null param formats as an empty
			// string, giving parent_id = ''.
			string filter = String.Format("parent_id = '{0}'", param == null ? null : param.Replace("'", "''"));
			ProtocolDbContext.DeleteByWhere(filter);
		}

		public JArray GetProtocolList(string param)
		{
			JArray array = null;

			// The filter text also carries ORDER BY order_number, and null or zero rows give null.
			string filter = String.Format("parent_id= '{0}' ORDER BY order_number", param == null ? null : param.Replace("'", "''"));
			var entityList = ProtocolDbContext.SelectByWhere(filter);
			if (entityList != null && entityList.Count > 0)
			{
				array = JArray.FromObject(entityList);
			}

			return array;
		}
	}
}
