/*
 * Contract for updating a stored protocol entity, with an int result.
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Dao
{
    public interface IOneNetMQTTProtocolMapper
    {
        int UpdateProtocol(Entity.OneNetMQTTProtocolEntity param);
    }
}
