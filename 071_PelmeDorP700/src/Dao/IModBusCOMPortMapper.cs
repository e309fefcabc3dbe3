/*
 * Data access contract that sets a ModBus COM port's enable flag.
 */
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    public interface IModBusCOMPortMapper
    {
        void UpdateEnableStatus(string portId, bool enable);
    }
}
