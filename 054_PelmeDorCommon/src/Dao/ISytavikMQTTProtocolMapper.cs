/*
 * Declares one update that takes a protocol entity and returns an int.
 */
using System.Data.Linq;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    public interface ISytavikMQTTProtocolMapper
    {
        int UpdateProtocol(SytavikMQTTProtocolEntity param);
    }
}
