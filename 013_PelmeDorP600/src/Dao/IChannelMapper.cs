/*
 * Declares a channel update from a JSON token, returning an int.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    public interface IChannelMapper
    {
        int UpdateChannel(JToken param);
    }
}
