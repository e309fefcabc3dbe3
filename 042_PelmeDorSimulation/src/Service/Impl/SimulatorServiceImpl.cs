/*
 * Manages simulator records. Add, Delete and Get go through SimulatorDbContext, while Update goes
 * through SimulatorMapper with three values read from the JSON.
 */
using System;

using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.DataBase;

using Newtonsoft.Json.Linq;

using PelmeDor.Simulation.Entity;
using PelmeDor.Simulation.Dao;

namespace PelmeDor.Simulation.Service.Impl {
	/// <summary>
	/// 模拟器服务实现
	/// </summary>
	[AppService(Name = "SimulatorService", Type = typeof(ISimulatorService))]
	public class SimulatorServiceImpl : ISimulatorService {


		[AppResource("SimulatorDbContext")]
		public SimulatorDbContext SimulatorDbContext;

		[AppResource("SimulatorMapper")]
		public ISimulatorMapper SimulatorMapper;



		public string AddSimulator(JToken param) {
			string id = null;

			SimulatorEntity entity = param.ToObject<SimulatorEntity>();

			// Any Id in the JSON is overwritten by a new GUID string, which the caller receives as
			// the record's key.
			id = Guid.NewGuid().ToString();
			entity.Id = id;

			SimulatorDbContext.Add(entity);

			return id;
		}

		public void UpdateSimulator(JToken param) {
			// Missing Id, Name or Description keys come through as null, so {"Id":"x","Name":"n"}
			// passes a null description to the mapper.
			string id = param.Value<string>("Id");
			string name = param.Value<string>("Name");
			string desc = param.Value<string>("Description");

			SimulatorMapper.UpdateSimulator(id, name, desc);
		}

		public void DeleteSimulator(string param) {

			SimulatorDbContext.DeleteByPrimaryKey(param);
		}

		public JToken GetSimulator() {
			JToken result = null;

			// The condition is always true, so any stored simulator row qualifies; null is
			// returned when there is none.
			SimulatorEntity entity = SimulatorDbContext.SelectOneByWhere("1 = 1");

			if (entity != null) {
				result = JObject.FromObject(entity);
			}

			return result;
		}

	}
}
