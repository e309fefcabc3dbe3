/*
 * Data-access contract that updates a stored default MQTT variable from an entity and returns an
 * int.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    public interface IDefaultMQTTVariableMapper
    {
        int UpdateVariable(DefaultMQTTVariableEntity param);
    }
}
