/*
 * Declares the hand-written SQL update for a protocol row.
 */
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    public interface IAzureMQTTProtocolMapper
    {
        int UpdateProtocol(AzureMQTTProtocolEntity param);
    }
}
