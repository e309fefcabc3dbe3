/*
 * Adds, deletes and reads LOC records through the injected database context, either by primary key
 * or by parent id. Reads return Json.NET objects, or null when nothing is found.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

using PelmeDor.P600.Dao;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Service.Impl
{
	[AppService(Name = "LOCService", Type = typeof(ILOCService))]
	public class LOCServiceImpl : ILOCService
	{
		[AppResource("LOCDbContext")]
		public LOCDbContext LOCDbContext;

		public string AddLOC(JToken param)
		{
			string guid = null;

			LOCEntity entity = param.ToObject<LOCEntity>();

			// A new GUID overrides any Id in the JSON and is returned.
			guid = Guid.NewGuid().ToString();
			entity.Id = guid;

			LOCDbContext.Add(entity);

			return guid;
		}

		public void DeleteLOC(string param)
		{
			LOCDbContext.DeleteByPrimaryKey(param);
		}

		public JToken GetLOC(string param)
		{
			JToken token = null;

			LOCEntity entity = LOCDbContext.SelectByPrimaryKey(param);
			if (entity != null)
			{
				token = JObject.FromObject(entity);
			}

			return token;
		}

		public JToken GetLOCByParentId(string param)
		{
			JToken token = null;

			// Quotes are doubled before formatting, and a null param becomes parent_id = ''.
			// SelectOneByWhere yields a single entity.
			string filter = String.Format("parent_id = '{0}'", param == null ? null : param.Replace("'", "''"));
			LOCEntity entity = LOCDbContext.SelectOneByWhere(filter);
			if (entity != null)
			{
				token = JObject.FromObject(entity);
			}

			return token;
		}
	}
}
