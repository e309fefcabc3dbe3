/*
 * Declares one update that takes a protocol entity and returns an integer.
 */
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    public interface IAliyunMQTTProtocolMapper
    {
        int UpdateProtocol(AliyunMQTTProtocolEntity param);
    }
}
