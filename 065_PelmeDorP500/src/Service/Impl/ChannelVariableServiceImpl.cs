using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.P500.Dao;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Service.Impl
{
    /// <summary>
    /// Stores the channel variables (channel_variables) of a channel, keyed by the parent ID.
    /// </summary>
    [AppService(Name = "ChannelVariableService", Type = typeof(IChannelVariableService))]
    public class ChannelVariableServiceImpl : IChannelVariableService
    {
        [AppResource("ChannelVariableDbContext")]
        public ChannelVariableDbContext VariableDbContext;

        public string AddVariable(JToken param)
        {
            var model = param.ToObject<ChannelVariableEntity>();
            // A new GUID always replaces any Id in the input.
            model.Id = Guid.NewGuid().ToString();
            VariableDbContext.Add(model);
            return model.Id;
        }

        public void DeleteVariable(string param)
        {
            VariableDbContext.DeleteByPrimaryKey(param);
        }

        public JToken GetVariable(string param)
        {
            var model = VariableDbContext.SelectByPrimaryKey(param);
            return model == null ? null : JObject.FromObject(model);
        }

        /// <summary>
        /// The variables of one channel in their order; null, never an empty array, when there are none.
        /// </summary>
        public JArray GetVariableList(string param)
        {
            var models = VariableDbContext.SelectByWhere("parent_id = '" + param?.Replace("'", "''") + "' ORDER BY order_number");
            return models != null && models.Count > 0 ? JArray.FromObject(models) : null;
        }
    }
}
