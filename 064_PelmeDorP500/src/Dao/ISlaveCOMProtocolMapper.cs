/*
 * Data-access contract with one void write taking a protocol id and a string timeout.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Dao
{
    public interface ISlaveCOMProtocolMapper
    {
        void UpdateTimeout(string protocolId, string timeout);
    }
}
