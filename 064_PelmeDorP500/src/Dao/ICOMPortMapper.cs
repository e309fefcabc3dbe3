/*
 * Data-access contract whose two write methods each return an int result.
 */
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao
{
    public interface ICOMPortMapper
    {
        int UpdatePort(COMPortEntity param);
        int UpdateEnable(string portId, bool enable);
    }
}
