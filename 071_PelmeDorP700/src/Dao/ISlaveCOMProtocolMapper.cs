/*
 * Data access contract that sets a slave COM protocol's timeout, given as a string.
 */
namespace PelmeDor.P700.Dao
{
    public interface ISlaveCOMProtocolMapper
    {
        void UpdateTimeout(string protocolId, string timeout);
    }
}
